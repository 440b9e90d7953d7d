/*
 * A Syncfusion button that shows a title and an image, exposing both as bindable properties for
 * XAML. Each setter returns early on an unchanged value, else stores it and raises a change
 * notification. The constructor builds the XAML children and binds two of them to the button
 * itself, so their bindings read these properties.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.XForms.Buttons;

namespace Galdadex.Components
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomeImageButton : SfButton
	{
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title),
                                typeof(string),
                                typeof(CustomImageButton));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                // Two nulls compare equal here, so clearing an already empty title does nothing.
                if (string.Equals(Title, value))
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        public static readonly BindableProperty TitleFontSizeProperty =
            BindableProperty.Create(nameof(TitleFontSize),
                                typeof(double),
                                typeof(CustomImageButton),
                                Device.GetNamedSize(NamedSize.Default, typeof(Label)));

        /// <summary>
        /// Lets XAML give named sizes such as "Large" as well as numbers.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double TitleFontSize
        {
            get => (double)GetValue(TitleFontSizeProperty);
            set
            {
                if (TitleFontSize == value)
                    return;

                SetValue(TitleFontSizeProperty, value);
                OnPropertyChanged(nameof(TitleFontSize));
            }
        }

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource),
                                typeof(ImageSource),
                                typeof(CustomImageButton));

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set
            {
                // The static Equals handles null on either side.
                if (Equals(ImageSource, value))
                    return;

                SetValue(ImageSourceProperty, value);
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        public HomeImageButton ()
		{
			InitializeComponent ();
            // This must follow InitializeComponent, because the named elements only exist after it
            // runs.
            ContainerGrid.BindingContext = this;
            TitleLabel.BindingContext = this;
        }
    }
}
