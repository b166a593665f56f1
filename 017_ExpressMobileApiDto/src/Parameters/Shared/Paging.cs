/*
 * Abstract base that gives request classes a page number starting at 0 and a page size that
 * defaults to 15.
 */
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.Shared
{
    public abstract class Paging
    {
        private int _pageSize;

        public int PageSize
        {
            get
            {
                // A stored 0 reads back as 15, while negative values pass through unchanged.
                return _pageSize == 0 ? 15 : _pageSize;
            }

            set => _pageSize = value;
        }

        public int PageNumber { get; set; }

        protected Paging()
        {
            PageNumber = 0;
            PageSize = 15;
        }
    }
}
