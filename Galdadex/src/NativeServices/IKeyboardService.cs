/*
 * Declares a single operation that dismisses the on-screen keyboard.
 */
namespace Galdadex.NativeServices
{
    public interface IKeyboardService
    {
        void DismissKeyboard();
    }
}
