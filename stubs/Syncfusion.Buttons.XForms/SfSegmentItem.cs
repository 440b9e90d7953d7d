// Stand-in for Syncfusion's SfSegmentItem (Syncfusion.Buttons.XForms, namespace
// Syncfusion.XForms.Buttons): one segment of a segmented control, holding its text.
namespace Syncfusion.XForms.Buttons
{
    public class SfSegmentItem
    {
        public string Text { get; set; }
    }
}
