/*
 * Carries a single image string for one carousel entry.
 */
namespace Galdadex.Mvvm.Entities
{
    public class CarouselItem
    {
        public string Image { get; set; }
    }
}
