// Stand-in for the Microsoft.AppCenter.Crashes package (not served by any registry here): the one
// member the app calls. TrackError writes the handled error and its properties to the log (standard
// error) instead of sending them to App Center.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params object[] attachments)
        {
            var props = properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            Console.Error.WriteLine($"[Crashes] {DateTime.Now:O} {exception?.GetType().FullName}: {exception?.Message}{props}");
        }
    }
}
