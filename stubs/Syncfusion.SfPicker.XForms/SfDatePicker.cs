// Stand-in for Syncfusion's SfDatePicker (Syncfusion.SfPicker.XForms, namespace
// Syncfusion.XForms.Pickers): a Xamarin.Forms DatePicker holding Date within MinimumDate and
// MaximumDate; the header texts, fonts and colours it is given are kept.
using Xamarin.Forms;

namespace Syncfusion.XForms.Pickers
{
    public enum PickerMode { Default, Dialog }

    public class SfDatePicker : DatePicker
    {
        public PickerMode PickerMode { get; set; }

        public bool ShowHeader { get; set; } = true;

        public string DayHeaderText { get; set; }

        public string MonthHeaderText { get; set; }

        public string YearHeaderText { get; set; }

        public string HeaderFontFamily { get; set; }

        public string ColumnHeaderFontFamily { get; set; }

        public string SelectedItemFontFamily { get; set; }

        public string UnselectedItemFontFamily { get; set; }

        public Color SelectedItemTextColor { get; set; }

        public Color SelectionBackgroundColor { get; set; }
    }
}
