/*
 * Plain choice entry pairing an integer tag with a display title.
 */
namespace JalsaLio.Services.Entities
{
    public class AlertChoiceItem
    {
        public int Tag { get; set; }
        public string Title { get; set; }
    }
}
