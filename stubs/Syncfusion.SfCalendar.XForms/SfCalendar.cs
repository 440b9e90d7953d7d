// Stand-in for Syncfusion's SfCalendar (Syncfusion.SfCalendar.XForms): a ContentView holding the
// selected date and showing it; Select(date) is a tap on a day: a disabled calendar or a day
// before MinDate can't be chosen, any other becomes SelectedDate and runs SelectionChangedCommand.
// The month view's look (MonthViewSettings) is kept.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum ViewMode { MonthView }

    public enum SelectionShape { Fill, Circle }

    public class SfCalendar : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfCalendar)b)._label.Text = ((DateTime?)n)?.ToString("d"));

        public static readonly BindableProperty MinDateProperty =
            BindableProperty.Create(nameof(MinDate), typeof(DateTime), typeof(SfCalendar), DateTime.MinValue);

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SfCalendar), null);

        private readonly Label _label = new Label();

        public SfCalendar()
        {
            Content = _label;
        }

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public DateTime MinDate
        {
            get => (DateTime)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        public ViewMode ViewMode { get; set; }

        public MonthViewSettings MonthViewSettings { get; set; } = new MonthViewSettings();

        /// <summary>A tap on the day <paramref name="date"/>; false when the day can't be chosen.</summary>
        public bool Select(DateTime date)
        {
            if (!IsEnabled || date.Date < MinDate.Date)
                return false;
            SelectedDate = date.Date;
            if (SelectionChangedCommand?.CanExecute(null) == true)
                SelectionChangedCommand.Execute(null);
            return true;
        }
    }

    public class MonthViewSettings
    {
        public SelectionShape SelectionShape { get; set; }

        public Color DateSelectionColor { get; set; }

        public Color TodaySelectionBackgroundColor { get; set; }

        public Color TodayBorderColor { get; set; }

        public Color HeaderTextColor { get; set; }

        [TypeConverter(typeof(FontSizeConverter))]
        public double HeaderFontSize { get; set; }

        public Color HeaderBackgroundColor { get; set; }

        public string DayCellFontFamily { get; set; }

        public string DayHeaderFontFamily { get; set; }

        public string HeaderFontFamily { get; set; }
    }
}
