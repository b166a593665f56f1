// Stand-in for android.os.AsyncTask (both Xamarin forms): OnPreExecute inline, DoInBackground on a worker,
// progress and OnPostExecute/OnCancelled back on the UI queue; Cancel is honoured.
using System;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.OS
{
    public enum AsyncTaskStatus { Pending, Running, Finished }

    public abstract class AsyncTask : Java.Lang.Object
    {
        volatile bool cancelled;
        protected AsyncTask() { }
        protected AsyncTask(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public AsyncTaskStatus Status { get; private set; } = AsyncTaskStatus.Pending;
        public bool IsCancelled => cancelled;

        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);
        protected virtual void OnPreExecute() { }
        protected virtual void OnPostExecute(Java.Lang.Object result) { }
        protected virtual void OnProgressUpdate(params Java.Lang.Object[] values) { }
        protected virtual void OnCancelled() { }
        protected virtual void OnCancelled(Java.Lang.Object result) { OnCancelled(); }

        /// <summary>
        /// Unlike Android, mayInterruptIfRunning is ignored, so a running DoInBackground is never
        /// interrupted, and a repeated Cancel before finishing still returns true.
        /// </summary>
        public bool Cancel(bool mayInterruptIfRunning) { if (Status == AsyncTaskStatus.Finished) return false; cancelled = true; return true; }

        protected void PublishProgress(params Java.Lang.Object[] values)
        {
            // With no host UiThread set, RunOnUi runs this inline on the worker thread, whereas
            // Android always queues progress to the main thread.
            if (!cancelled) ActivityThread.RunOnUi(() => OnProgressUpdate(values));
        }

        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            if (Status != AsyncTaskStatus.Pending) throw new InvalidOperationException("Cannot execute task: the task is already running or has finished.");
            Status = AsyncTaskStatus.Running;
            OnPreExecute();
            ActivityThread.BeginWork();
            // Tasks run at the same time on the thread pool, not one after another as on Android's
            // default serial executor.
            Task.Run(() =>
            {
                Java.Lang.Object result = null;
                Exception error = null;
                try { if (!cancelled) result = DoInBackground(@params); }
                catch (Exception e) { error = e; }
                ActivityThread.Post(() =>
                {
                    try
                    {
                        // Status already reads Finished inside OnPostExecute and OnCancelled,
                        // whereas Android sets it only after they return.
                        Status = AsyncTaskStatus.Finished;
                        if (error != null) throw new AggregateException("AsyncTask.DoInBackground failed", error);
                        if (cancelled) OnCancelled(result); else OnPostExecute(result);
                    }
                    finally { ActivityThread.EndWork(); }
                });
            });
            return this;
        }
    }

    public abstract class AsyncTask<TParams, TProgress, TResult> : Java.Lang.Object
    {
        volatile bool cancelled;
        protected AsyncTask() { }
        protected AsyncTask(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public AsyncTaskStatus Status { get; private set; } = AsyncTaskStatus.Pending;
        public bool IsCancelled => cancelled;

        protected abstract TResult RunInBackground(params TParams[] @params);
        protected virtual void OnPreExecute() { }
        protected virtual void OnPostExecute(TResult result) { }
        protected virtual void OnProgressUpdate(params TProgress[] values) { }
        protected virtual void OnCancelled() { }

        public bool Cancel(bool mayInterruptIfRunning) { if (Status == AsyncTaskStatus.Finished) return false; cancelled = true; return true; }

        protected void PublishProgress(params TProgress[] values)
        {
            if (!cancelled) ActivityThread.RunOnUi(() => OnProgressUpdate(values));
        }

        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            if (Status != AsyncTaskStatus.Pending) throw new InvalidOperationException("Cannot execute task: the task is already running or has finished.");
            Status = AsyncTaskStatus.Running;
            OnPreExecute();
            ActivityThread.BeginWork();
            Task.Run(() =>
            {
                TResult result = default;
                Exception error = null;
                try { if (!cancelled) result = RunInBackground(@params); }
                catch (Exception e) { error = e; }
                ActivityThread.Post(() =>
                {
                    try
                    {
                        Status = AsyncTaskStatus.Finished;
                        if (error != null) throw new AggregateException("AsyncTask.RunInBackground failed", error);
                        if (cancelled) OnCancelled(); else OnPostExecute(result);
                    }
                    finally { ActivityThread.EndWork(); }
                });
            });
            return this;
        }
    }
}
