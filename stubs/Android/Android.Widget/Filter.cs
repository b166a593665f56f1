// Stand-in for android.widget.Filter: InvokeFilter runs PerformFiltering, then PublishResults on the UI thread.
namespace Android.Widget
{
    public class Filter : Java.Lang.Object
    {
        public void InvokeFilter(string constraint) => InvokeFilter(constraint == null ? null : (Java.Lang.ICharSequence)new Java.Lang.String(constraint));

        public void InvokeFilter(Java.Lang.ICharSequence constraint)
        {
            // Runs synchronously on the caller's thread, unlike Android, which filters on a worker
            // thread.
            var results = PerformFiltering(constraint);
            Android.Runtime.ActivityThread.RunOnUi(() => PublishResults(constraint, results));
        }

        protected virtual FilterResults PerformFiltering(Java.Lang.ICharSequence constraint) => new FilterResults();
        protected virtual void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results) { }

        public class FilterResults : Java.Lang.Object
        {
            public Java.Lang.Object Values { get; set; }
            public int Count { get; set; }
        }
    }
}
