/*
 * Declares search settings: distance unit, radius bounds and filter radius as floats, sorting
 * types, search mode, keywords, coordinates, address, and job and office search parameters.
 */
using System.Collections.Generic;

using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Messages;
using Express.Models.Shared;

namespace Express.Interfaces
{
    public interface ISearchSettingsService
    {
        DistanceUnit GetCurrentDistanceUnit();

        /// <summary>
        /// Min and max radius are read-only here, and only the filter radius has a setter.
        /// </summary>
        float GetMinRadius();

        float GetMaxRadius();

        float GetFilterRadius();

        RefineMessage.SortingBy GetSortingType();

        void SetSortingType(RefineMessage.SortingBy value);

        RefineMessage.SortingBy GetDefaultJobSortingType();

        void SetDefaultJobSortingType(RefineMessage.SortingBy value);

        /// <summary>
        /// The default office sorting type has a getter but no setter, unlike the default job
        /// sorting type.
        /// </summary>
        RefineMessage.SortingBy GetDefaultOfficeSortingType();

        SearchMode GetSearchMode();

        void SetSearchMode(SearchMode value);

        IEnumerable<IKeyword> GetKeywords();

        void SetKeywords(IEnumerable<IKeyword> value);

        OfficeSearchParams GetOfficeSearchParams();

        JobsSearchParams GetJobSearchParams();

        ICoordinates GetCoordinates();

        void SetCoordinates(ICoordinates value);

        /// <summary>
        /// Address can only be set through this interface, not read.
        /// </summary>
        void SetAddress(string value);

        Distance GetDistance();

        void SetFilterRadius(float value);
    }
}
