/*
 * Adapts a job result into a map cluster item. The position comes from the response's coordinates,
 * the title from the job and the snippet from its city, and the item also keeps the job's id and
 * view model.
 */
using Android.Gms.Maps.Model;
using Com.Google.Maps.Android.Clustering;
using Express.ViewModels.Search;
using Java.Lang;

namespace Express.Droid.Clustering
{
    public class JobMapItem : Object, IClusterItem
    {
        public JobMapItem(JobResponseViewModel job)
        {
            Position = new LatLng(job.Response.Coordinates.Latitude, job.Response.Coordinates.Longitude);
            Title = job.Title;
            Snippet = job.City;
            JobId = job.Response.Id;
            Job = job;
        }

        public int JobId { get; set; }
        public JobResponseViewModel Job { get; set; }
        public LatLng Position { get; set; }
        public string Snippet { get; set; }
        public string Title { get; set; }
    }
}
