// Stand-in for Syncfusion's SfNumericUpDown (Syncfusion.SfNumericUpDown.XForms): a ContentView that
// holds its Value and shows it with MaximumDecimalDigits digits; the look a style sets is kept.
using Xamarin.Forms;

namespace Syncfusion.SfNumericUpDown.XForms
{
    public enum SpinButtonAlignment { Right, Left, Both }

    public class SfNumericUpDown : ContentView
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(SfNumericUpDown), 0d, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfNumericUpDown)b).Show());

        public static readonly BindableProperty MaximumDecimalDigitsProperty =
            BindableProperty.Create(nameof(MaximumDecimalDigits), typeof(int), typeof(SfNumericUpDown), 2,
                propertyChanged: (b, o, n) => ((SfNumericUpDown)b).Show());

        /// <summary>
        /// SpinButtonAlignment is only stored, since this stub draws no spin buttons.
        /// </summary>
        public static readonly BindableProperty SpinButtonAlignmentProperty =
            BindableProperty.Create(nameof(SpinButtonAlignment), typeof(SpinButtonAlignment), typeof(SfNumericUpDown), SpinButtonAlignment.Right);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfNumericUpDown), Color.Default,
                propertyChanged: (b, o, n) => ((SfNumericUpDown)b)._label.TextColor = (Color)n);

        /// <summary>
        /// BorderColor is only stored; nothing in this stub draws a border.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfNumericUpDown), Color.Default);

        public static readonly BindableProperty TextAlignmentProperty =
            BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(SfNumericUpDown), TextAlignment.Start,
                propertyChanged: (b, o, n) => ((SfNumericUpDown)b)._label.HorizontalTextAlignment = (TextAlignment)n);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfNumericUpDown), null,
                propertyChanged: (b, o, n) => ((SfNumericUpDown)b)._label.FontFamily = (string)n);

        /// <summary>
        /// The value shows in a read-only label here, while Syncfusion's SfNumericUpDown lets the
        /// user type the value and step it with spin buttons.
        /// </summary>
        private readonly Label _label = new Label();

        public SfNumericUpDown()
        {
            Content = _label;
            Show();
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int MaximumDecimalDigits
        {
            get => (int)GetValue(MaximumDecimalDigitsProperty);
            set => SetValue(MaximumDecimalDigitsProperty, value);
        }

        public SpinButtonAlignment SpinButtonAlignment
        {
            get => (SpinButtonAlignment)GetValue(SpinButtonAlignmentProperty);
            set => SetValue(SpinButtonAlignmentProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        private void Show() => _label.Text = Value.ToString("F" + MaximumDecimalDigits);
    }
}
