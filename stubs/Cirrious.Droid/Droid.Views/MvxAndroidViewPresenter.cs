// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Droid.Views.MvxAndroidViewPresenter (with MvxViewsContainer): finds the
// activity for a view model by name ("XViewModel" -> "XView"), starts it with the request, and finishes it on Close.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Runtime;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Views
{
    public class MvxAndroidViewPresenter : IMvxViewDispatcher
    {
        public const string ExtraViewModelRequest = "MvxLaunchData";
        private static readonly Dictionary<string, MvxViewModelRequest> PendingRequests = new Dictionary<string, MvxViewModelRequest>();
        private readonly Context _context;
        private readonly Assembly _viewAssembly;

        public MvxAndroidViewPresenter(Context context, Assembly viewAssembly)
        {
            _context = context;
            _viewAssembly = viewAssembly;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            var viewName = request.ViewModelType.Name.EndsWith("ViewModel", StringComparison.Ordinal)
                ? request.ViewModelType.Name.Substring(0, request.ViewModelType.Name.Length - "Model".Length)
                : request.ViewModelType.Name + "View";
            var viewType = _viewAssembly.GetTypes().FirstOrDefault(t => t.Name == viewName && typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract);
            if (viewType == null)
                throw new InvalidOperationException("No view found for " + request.ViewModelType.FullName);
            // Only a key travels in the intent, and TakeRequest removes its entry, so an activity
            // recreated from the same intent gets no request. MvvmCross puts the serialized
            // request itself in the extra.
            var key = Guid.NewGuid().ToString("N");
            lock (PendingRequests)
                PendingRequests[key] = request;
            ActivityThread.RunOnUi(() =>
            {
                var intent = new Intent(ActivityThread.Current ?? _context, viewType);
                intent.PutExtra(ExtraViewModelRequest, key);
                (ActivityThread.Current ?? _context).StartActivity(intent);
            });
            return true;
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            var close = hint as MvxClosePresentationHint;
            if (close == null)
                return false;
            ActivityThread.RunOnUi(() =>
            {
                var activity = ActivityThread.Activities.OfType<MvxActivity>().LastOrDefault(a => a.ViewModel == close.ViewModelToClose && !a.IsFinishing);
                activity?.Finish();
            });
            return true;
        }

        /// <summary>The request an activity was started with (taken once).</summary>
        public static MvxViewModelRequest TakeRequest(Intent intent)
        {
            var key = intent?.GetStringExtra(ExtraViewModelRequest);
            if (key == null)
                return null;
            lock (PendingRequests)
            {
                MvxViewModelRequest request;
                if (PendingRequests.TryGetValue(key, out request))
                    PendingRequests.Remove(key);
                return request;
            }
        }
    }
}
