/*
 * Paging metadata: total items, page size, current page, page count, and whether neighbouring
 * pages exist.
 */
namespace JalsaLio.Common.Entities
{
    public class Pagination
    {
        public int TotalCount { get; set; }

        public int PageSize { get; set; }

        public int CurrentPage { get; set; }

        public int TotalPages { get; set; }

        public bool HasNext { get; set; }

        public bool HasPrevious { get; set; }
    }
}
