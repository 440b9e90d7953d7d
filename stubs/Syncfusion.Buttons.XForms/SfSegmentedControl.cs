// Stand-in for Syncfusion's SfSegmentedControl (Syncfusion.Buttons.XForms, namespace
// Syncfusion.XForms.Buttons): a ContentView showing one label per item of ItemsSource (an SfSegmentItem's
// Text, else the item itself) side by side; a tap on a segment makes its index SelectedIndex.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfSegmentedControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfSegmentedControl), null,
                propertyChanged: (b, o, n) => ((SfSegmentedControl)b).BuildSegments());

        /// <summary>
        /// A tap only sets SelectedIndex, and no segment is drawn as selected. Syncfusion's
        /// SfSegmentedControl, by contrast, marks the selected segment.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfSegmentedControl), -1, BindingMode.TwoWay);

        private readonly StackLayout _segments = new StackLayout { Orientation = StackOrientation.Horizontal };

        public SfSegmentedControl()
        {
            Content = _segments;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        private void BuildSegments()
        {
            _segments.Children.Clear();
            if (ItemsSource == null)
                return;
            foreach (var item in ItemsSource)
            {
                var segment = new Label { Text = (item as SfSegmentItem)?.Text ?? item?.ToString() };
                var index = _segments.Children.Count;
                segment.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { if (IsEnabled) SelectedIndex = index; }) });
                _segments.Children.Add(segment);
            }
        }
    }
}
