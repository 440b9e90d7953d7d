// Stand-in for Syncfusion's popup layout under its older namespace Syncfusion.SfPopupLayout.XForms
// (Syncfusion.SfPopupLayout.XForms), which the app's AlertService imports: the same popup.
namespace Syncfusion.SfPopupLayout.XForms
{
    public class SfPopupLayout : global::Syncfusion.XForms.PopupLayout.SfPopupLayout
    {
    }
}
