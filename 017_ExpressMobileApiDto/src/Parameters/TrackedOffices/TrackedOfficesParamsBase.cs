/*
 * Holds the SiteCtlnums list, which the constructor sets to an empty list so derived requests
 * start non-null.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TrackedOffices
{
    public abstract class TrackedOfficesParamsBase
    {
        protected TrackedOfficesParamsBase()
        {
            SiteCtlnums = new List<int>();
        }

        public List<int> SiteCtlnums { get; set; }
    }
}
