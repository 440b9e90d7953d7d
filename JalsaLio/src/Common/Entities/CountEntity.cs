/*
 * Holds one integer count in an object of its own.
 */
namespace JalsaLio.Common.Entities
{
    public class CountEntity
    {
        public int Value { get; set; }
    }
}
