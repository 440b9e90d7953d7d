/*
 * Subclasses the shared library's promo content view model without adding any behavior.
 */
using Galdadex.Mvvm.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Contents
{
    public class ContentPromoViewModel : JalsaLio.Mvvm.Contents.ContentPromoViewModel
    {
        public ContentPromoViewModel()
        {
        }
    }
}
