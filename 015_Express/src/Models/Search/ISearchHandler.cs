/*
 * Runs searches and reports progress through five events: cleared, started, updated, canceled and
 * finished. Result and DistanceInMeters are read-only, while IsActive is write-only.
 */
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Shared;
using System;
using System.Threading.Tasks;

namespace Express.Models.Search
{
    public interface ISearchHandler
    {
        event EventHandler SearchDataClearedEvent;
        event EventHandler SearchStartedEvent;
        event EventHandler<SearchUpdateEventArgs> SearchUpdateEvent;
        event EventHandler SearchCanceledEvent;
        event EventHandler<SearchFinishedEventArgs> SearchFinishedEvent;

        ISearchResult Result { get; }
        bool IsActive { set; }
        double DistanceInMeters { get; }

        void ClearResults();
        /// <summary>
        /// All three parameters are optional: criteria defaults to null, cached to false and
        /// updateMap to true.
        /// </summary>
        Task Fetch(IJobSearchCriteria searchCriteria = null, bool cached = false, bool updateMap = true);
        Task<bool> UpdateUserLocationIfRequired();
        DistanceWithSource GetDistanceFromSearch(ICoordinates coordinates);
    }
}
