/*
 * Declares grouping search result view models into a Cluster list for a map region span given in
 * kilometres, plus restarting clustering.
 */
using System.Collections.Generic;
using Express.ViewModels.Search;
using Express.MapUtilities;

namespace Express.Interfaces
{
    public interface IMapService
    {
       List<Cluster> GetMarkerClusterer(IList<ISearchResponseViewModel> points, double mapRegionSpanInKm);

       void RestartClusteringService();
    }
}
