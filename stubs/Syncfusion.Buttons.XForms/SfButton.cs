// Stand-in for Syncfusion's SfButton (Syncfusion.Buttons.XForms, namespace Syncfusion.XForms.Buttons):
// a ContentView that shows its Content, or else its icon and Text, and taps like a Button through
// IButtonController.SendClicked: it runs Command with CommandParameter and raises Clicked.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum Alignment { Start, Top, Right }

    public class SfButton : ContentView, IButtonController
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfButton), null,
                propertyChanged: (b, o, n) => ((SfButton)b)._label.Text = (string)n);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfButton), Color.Default,
                propertyChanged: (b, o, n) => ((SfButton)b)._label.TextColor = (Color)n);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfButton), -1d,
                propertyChanged: (b, o, n) => ((SfButton)b)._label.FontSize = (double)n);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfButton), null,
                propertyChanged: (b, o, n) => ((SfButton)b)._label.FontFamily = (string)n);

        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center,
                propertyChanged: (b, o, n) => ((SfButton)b)._label.HorizontalTextAlignment = (TextAlignment)n);

        /// <summary>
        /// CornerRadius is only stored here. Nothing in this stub rounds the button, whereas
        /// Syncfusion's SfButton draws its corners with this radius.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfButton), default(Thickness));

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfButton), null,
                propertyChanged: (b, o, n) => ((SfButton)b).Arrange());

        public static readonly BindableProperty ShowIconProperty =
            BindableProperty.Create(nameof(ShowIcon), typeof(bool), typeof(SfButton), false,
                propertyChanged: (b, o, n) => ((SfButton)b).Arrange());

        public static readonly BindableProperty ImageAlignmentProperty =
            BindableProperty.Create(nameof(ImageAlignment), typeof(Alignment), typeof(SfButton), Alignment.Start,
                propertyChanged: (b, o, n) => ((SfButton)b).Arrange());

        public static readonly BindableProperty ImageWidthProperty =
            BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(SfButton), -1d,
                propertyChanged: (b, o, n) => ((SfButton)b)._image.WidthRequest = (double)n);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfButton), null,
                propertyChanged: (b, o, n) => ((SfButton)b).OnCommandChanged((ICommand)o, (ICommand)n));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SfButton), null,
                propertyChanged: (b, o, n) => ((SfButton)b).OnCanExecuteChanged(b, EventArgs.Empty));

        private readonly Label _label = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
        private readonly Image _image = new Image { IsVisible = false };
        private readonly StackLayout _face = new StackLayout { Spacing = 4 };

        public SfButton()
        {
            Arrange();
            // The text face stands until a page gives the button its own Content.
            Content = _face;
        }

        public event EventHandler Clicked;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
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

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public Thickness CornerRadius
        {
            get => (Thickness)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public bool ShowIcon
        {
            get => (bool)GetValue(ShowIconProperty);
            set => SetValue(ShowIconProperty, value);
        }

        public Alignment ImageAlignment
        {
            get => (Alignment)GetValue(ImageAlignmentProperty);
            set => SetValue(ImageAlignmentProperty, value);
        }

        public double ImageWidth
        {
            get => (double)GetValue(ImageWidthProperty);
            set => SetValue(ImageWidthProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        // As Button does: a command that can't run shows the button disabled.
        private void OnCommandChanged(ICommand old, ICommand now)
        {
            if (old != null)
                old.CanExecuteChanged -= OnCanExecuteChanged;
            if (now != null)
                now.CanExecuteChanged += OnCanExecuteChanged;
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            if (Command != null)
                IsEnabled = Command.CanExecute(CommandParameter);
        }

        /// <summary>A tap: a disabled button, or one whose command can't run, does nothing.</summary>
        public void SendClicked()
        {
            if (!IsEnabled)
                return;
            var command = Command;
            if (command != null)
            {
                if (!command.CanExecute(CommandParameter))
                    return;
                command.Execute(CommandParameter);
            }
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        public void SendPressed()
        {
            if (IsEnabled)
                VisualStateManager.GoToState(this, "Pressed");
        }

        public void SendReleased()
        {
            if (IsEnabled)
                VisualStateManager.GoToState(this, "Normal");
        }

        private void Arrange()
        {
            _image.Source = ImageSource;
            _image.IsVisible = ShowIcon && ImageSource != null;
            var after = ImageAlignment == Alignment.Right;
            _face.Orientation = ImageAlignment == Alignment.Top ? StackOrientation.Vertical : StackOrientation.Horizontal;
            _face.Children.Clear();
            _face.Children.Add(after ? (View)_label : _image);
            _face.Children.Add(after ? (View)_image : _label);
        }
    }
}
