using JalsaLio.Services.Store.Entities;
using FFImageLoading.Forms;
using Galdadex.Converters;
using Galdadex.Mvvm.Stores;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Stores
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StorePage : BasePage
    {
        public StorePage()
        {
            InitializeComponent();
        }

        private static DataTemplate CreateDocumentTemplate()
        {
            // The factory runs once per templated item, so every item gets its own CachedImage.
            return new DataTemplate(() =>
            {
                // AspectFill fills the image bounds and crops any overflow.
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill
                };
                // Each item's FileId is passed through the screen-width converter so the photo is
                // requested at a size that fits the screen; "196" is handed to the converter as
                // its parameter.
                image.SetBinding(
                    CachedImage.SourceProperty,
                    new Binding(
                        nameof(StoreDocument.FileId),
                        converter: new DocumentImageSourceScreenWidthConverter(),
                        converterParameter: "196"));
                return image;
            });
        }
    }
}
