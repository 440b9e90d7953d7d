// Stand-in for FFImageLoading.Forms' UriImageSource (no registry serves the package): an image source
// that names a picture by its Uri, with CachingEnabled, as StorePage sets it on a CachedImage.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class UriImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(UriImageSource), null,
                propertyChanged: (bindable, oldValue, newValue) => ((UriImageSource)bindable).OnSourceChanged());

        public static readonly BindableProperty CachingEnabledProperty =
            BindableProperty.Create(nameof(CachingEnabled), typeof(bool), typeof(UriImageSource), true);

        [TypeConverter(typeof(Xamarin.Forms.UriTypeConverter))]
        public Uri Uri
        {
            get => (Uri)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public bool CachingEnabled
        {
            get => (bool)GetValue(CachingEnabledProperty);
            set => SetValue(CachingEnabledProperty, value);
        }

        public override bool IsEmpty => Uri == null;

        public override string ToString() => $"Uri: {Uri}";
    }
}
