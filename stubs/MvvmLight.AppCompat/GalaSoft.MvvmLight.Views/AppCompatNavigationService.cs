// Stand-in for JimBobBennett.MvvmLight.AppCompat.AppCompatNavigationService: page keys configured to
// activity types; NavigateTo starts the activity from the current one, parameters travel through
// an intent extra and a store.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace GalaSoft.MvvmLight.Views
{
    public class AppCompatNavigationService : INavigationService
    {
        public const string RootPageKey = "-- ROOT --";
        private const string ParameterKeyName = "ParameterKey";

        private readonly Dictionary<string, Type> pagesByKey = new Dictionary<string, Type>();
        private readonly Dictionary<string, object> parametersByKey = new Dictionary<string, object>();

        public string CurrentPageKey
        {
            get
            {
                var activity = AppCompatActivityBase.CurrentActivity;
                if (activity == null)
                {
                    return RootPageKey;
                }

                if (!string.IsNullOrEmpty(activity.ActivityKey))
                {
                    return activity.ActivityKey;
                }

                var key = pagesByKey.FirstOrDefault(p => p.Value == activity.GetType()).Key;
                return key ?? RootPageKey;
            }
        }

        public void Configure(string key, Type activityType)
        {
            pagesByKey[key] = activityType;
        }

        public void GoBack()
        {
            AppCompatActivityBase.CurrentActivity?.OnBackPressed();
        }

        public void NavigateTo(string pageKey)
        {
            NavigateTo(pageKey, null);
        }

        public void NavigateTo(string pageKey, object parameter)
        {
            Type activityType;
            if (!pagesByKey.TryGetValue(pageKey, out activityType))
            {
                throw new ArgumentException("No such page: " + pageKey + ". Did you forget to call NavigationService.Configure?", nameof(pageKey));
            }

            // This stub looks up the page key before it checks for a current activity, so when
            // both are missing it throws ArgumentException. MvvmLight's NavigationService checks
            // CurrentActivity first and throws InvalidOperationException.
            var activity = AppCompatActivityBase.CurrentActivity;
            if (activity == null)
            {
                throw new InvalidOperationException("No CurrentActivity found");
            }

            var intent = new Intent(activity, activityType);
            if (parameter != null)
            {
                var parameterKey = Guid.NewGuid().ToString();
                lock (parametersByKey)
                {
                    parametersByKey[parameterKey] = parameter;
                }

                intent.PutExtra(ParameterKeyName, parameterKey);
            }

            AppCompatActivityBase.NextPageKey = pageKey;
            activity.StartActivity(intent);
        }

        public T GetAndRemoveParameter<T>(Intent intent)
        {
            if (intent == null)
            {
                throw new ArgumentNullException(nameof(intent));
            }

            var parameterKey = intent.GetStringExtra(ParameterKeyName);
            if (string.IsNullOrEmpty(parameterKey))
            {
                return default(T);
            }

            lock (parametersByKey)
            {
                object parameter;
                if (!parametersByKey.TryGetValue(parameterKey, out parameter))
                {
                    return default(T);
                }

                parametersByKey.Remove(parameterKey);
                return (T)parameter;
            }
        }
    }
}
