// Stands in for the phone's on-screen keyboard behind Galdadex.NativeServices.IKeyboardService (on Android,
// InputMethodManager): it comes up while an entry or editor has focus, and DismissKeyboard puts it down.
using Galdadex.NativeServices;

namespace Galdadex.Host
{
    public sealed class Keyboard : IKeyboardService
    {
        public bool Up { get; internal set; }
        public void DismissKeyboard() => Up = false;
    }
}
