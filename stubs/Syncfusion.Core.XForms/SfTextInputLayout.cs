// Stand-in for Syncfusion's SfTextInputLayout (Syncfusion.Core.XForms, namespace
// Syncfusion.XForms.TextInputLayout): a ContentView that lays out its hint, its input view (an
// Entry) with the trailing view beside it, and the error text while HasError is set.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType { Filled, Outlined, None }

    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty InputViewProperty =
            BindableProperty.Create(nameof(InputView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b)._input.Content = (View)n);

        public static readonly BindableProperty TrailingViewProperty =
            BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b)._trailing.Content = (View)n);

        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), null,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Refresh());

        public static readonly BindableProperty HasErrorProperty =
            BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Refresh());

        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(SfTextInputLayout), null,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Refresh());

        /// <summary>
        /// This is stored only. No button to show or hide a password is added, which Syncfusion's
        /// control adds when this is true.
        /// </summary>
        public static readonly BindableProperty EnablePasswordVisibilityToggleProperty =
            BindableProperty.Create(nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(SfTextInputLayout), false);

        /// <summary>
        /// The hint stays a fixed label above the input here. Syncfusion's control floats it inside
        /// the container and moves it up when the input gains focus or text.
        /// </summary>
        private readonly Label _hint = new Label { IsVisible = false };
        private readonly ContentView _input = new ContentView();
        private readonly ContentView _trailing = new ContentView();
        private readonly Label _error = new Label { IsVisible = false };

        public SfTextInputLayout()
        {
            var row = new Grid { ColumnSpacing = 0 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.Children.Add(_input, 0, 0);
            row.Children.Add(_trailing, 1, 0);
            Content = new StackLayout { Spacing = 0, Children = { _hint, row, _error } };
        }

        public View InputView
        {
            get => (View)GetValue(InputViewProperty);
            set => SetValue(InputViewProperty, value);
        }

        public View TrailingView
        {
            get => (View)GetValue(TrailingViewProperty);
            set => SetValue(TrailingViewProperty, value);
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }

        public bool EnablePasswordVisibilityToggle
        {
            get => (bool)GetValue(EnablePasswordVisibilityToggleProperty);
            set => SetValue(EnablePasswordVisibilityToggleProperty, value);
        }

        /// <summary>
        /// ContainerType, ReserveSpaceForAssistiveLabels, FocusedColor and the two stroke widths
        /// are only stored. This stub draws no filled or outlined container and no focus stroke,
        /// unlike Syncfusion's SfTextInputLayout, which draws them.
        /// </summary>
        public ContainerType ContainerType { get; set; }

        public Thickness InputViewPadding
        {
            get => _input.Padding;
            set => _input.Padding = value;
        }

        public bool ReserveSpaceForAssistiveLabels { get; set; }

        public Color FocusedColor { get; set; }

        public double FocusedStrokeWidth { get; set; }

        public double UnfocusedStrokeWidth { get; set; }

        private LabelStyle _errorLabelStyle;

        public LabelStyle ErrorLabelStyle
        {
            get => _errorLabelStyle;
            set { _errorLabelStyle = value; Refresh(); }
        }

        public LabelStyle HelperLabelStyle { get; set; }

        private void Refresh()
        {
            _hint.Text = Hint;
            _hint.IsVisible = !string.IsNullOrEmpty(Hint);
            _error.Text = ErrorText;
            // An error label style of font size 0 shows no error text, as the pages that show it
            // in their own label ask.
            _error.IsVisible = HasError && !string.IsNullOrEmpty(ErrorText) && ErrorLabelStyle?.FontSize != 0;
        }
    }

    /// <summary>The font of the error and helper labels; a Style can target it.</summary>
    public class LabelStyle : BindableObject
    {
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(LabelStyle), -1d);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(LabelStyle), null);

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }
    }
}
