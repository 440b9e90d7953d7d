/*
 * Defines a Syncfusion button whose Title, TitleFontSize and ImageSource are bindable properties,
 * and binds the XAML-built ContainerGrid and TitleLabel to the button itself. Each property's CLR
 * setter returns early when the value is equal to the current one, before calling SetValue.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Galdadex.Components
{
    public partial class CustomImageButton : SfButton
    {
        public CustomImageButton()
        {
            // Must run first, because it creates ContainerGrid and TitleLabel, which the next two
            // lines use.
            InitializeComponent();

            // Pointing these elements at this control makes their bindings read its own properties
            // instead of a BindingContext inherited from the page.
            ContainerGrid.BindingContext = this;
            TitleLabel.BindingContext = this;
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                propertyName: "Title",
                returnType: typeof(string),
                declaringType: typeof(CustomImageButton),
                defaultValue: default(string));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                if (Title == value)
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// The default font size is read once, when the type initializes, as the platform's Default
        /// named size for a Label.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty =
            BindableProperty.Create(
                propertyName: "TitleFontSize",
                returnType: typeof(double),
                declaringType: typeof(CustomImageButton),
                defaultValue: Device.GetNamedSize(NamedSize.Default, typeof(Label)));

        /// <summary>
        /// Lets XAML give the size as a name such as Large as well as a number.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double TitleFontSize
        {
            get { return (double)GetValue(TitleFontSizeProperty); }
            set
            {
                if (TitleFontSize == value)
                    return;

                SetValue(TitleFontSizeProperty, value);
                OnPropertyChanged(nameof(TitleFontSize));
            }
        }

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(
                propertyName: "ImageSource",
                returnType: typeof(ImageSource),
                declaringType: typeof(CustomImageButton),
                defaultValue: default(ImageSource));

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set
            {
                // object.Equals handles a null current or new value, so assigning the same source
                // again is ignored.
                if (object.Equals(ImageSource, value))
                    return;

                SetValue(ImageSourceProperty, value);
                OnPropertyChanged(nameof(ImageSource));
            }
        }
    }
}
