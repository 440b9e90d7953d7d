/*
 * Shows an image with a title and subtitle, each exposed as a bindable property so pages can bind
 * or set them. The constructor loads the XAML and then makes the view itself the binding context
 * of the image and both labels, so their bindings read these properties.
 */
using System;

using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components
{
    public partial class ContentItemView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ContentItemView), default(string), BindingMode.OneWay);

        public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(ContentItemView), default(string), BindingMode.OneWay);

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(CustomImageButton), default(ImageSource), BindingMode.OneWay);

        public ContentItemView()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which creates the named elements; it keeps the
            // children bound to this view instead of the page's inherited context.
            MainImage.BindingContext = this;
            TitleLabel.BindingContext = this;
            SubTitleLabel.BindingContext = this;
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                // Ordinal comparison skips SetValue when the text is unchanged, for example "A" to
                // "A" or null to null.
                if (String.Equals(Title, value, StringComparison.Ordinal))
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        public string SubTitle
        {
            get { return (string)GetValue(SubTitleProperty); }
            set
            {
                if (String.Equals(SubTitle, value, StringComparison.Ordinal))
                    return;

                SetValue(SubTitleProperty, value);
                OnPropertyChanged(nameof(SubTitle));
            }
        }

        /// <summary>
        /// This lets XAML assign a string, such as a file name or URI, which is converted to an
        /// ImageSource.
        /// </summary>
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set
            {
                if (Equals(ImageSource, value))
                    return;

                SetValue(ImageSourceProperty, value);
                OnPropertyChanged(nameof(ImageSource));
            }
        }
    }
}
