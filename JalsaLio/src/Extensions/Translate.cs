using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalsaLio.Extensions
{
    /// <summary>
    /// Value is the content property, so the key can be given positionally in XAML.
    /// </summary>
    [ContentProperty("Value")]
    public class Translate : IMarkupExtension
    {
        public string Value { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var session = DependencyService.Resolve<Common.Session>();

            // If the language is entered with Resx file name then we need to split
            // excepted structure = {local:Translate MyResxFileName:MyLabelName}
            var splitted = Value.Split(new char[] { ':' }, 2);
            // Split only at the first colon. For example, "Menu:Title:Short" looks up label
            // "Title:Short" in file "Menu".
            if (splitted.Length > 1)
            {
                return session.GetLabel(splitted[0], splitted[1]);
            }

            return session.GetLabel(Value);
        }
    }
}
