/*
 * Pairs a data payload of any type with its paging metadata.
 */
namespace JalsaLio.Common.Entities
{
    public class PaginationResponse<T>
    {
        public T Data { get; set; }

        public Pagination Pagination { get; set; }
    }
}
