/*
 * Sorts job and office response view models by a RefineMessage.SortingBy value. The two overloads
 * differ only in element type, and each returns a sequence rather than void.
 */
using Express.Messages;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.ViewModels.Search;
using System.Collections.Generic;

namespace Express.Models.Search
{
    public interface ISearchResponseSorter
    {
        IEnumerable<JobResponseViewModel> Sort(IEnumerable<JobResponseViewModel> searchResponses, RefineMessage.SortingBy sortingType);
        IEnumerable<OfficeResponseViewModel> Sort(IEnumerable<OfficeResponseViewModel> offices, RefineMessage.SortingBy sortingType);
    }
}
