/*
 * Sends analytics to Firebase. The overload that takes configuration builds FirebaseOptions,
 * initializes the default FirebaseApp, and then runs the parameterless Initialize. That method
 * obtains the analytics instance and, when a device id is available, sets it as the user id and
 * records device properties. The tracking methods use null-conditional calls, so calls made before
 * Initialize do nothing.
 */
using Android.OS;
using Express.Extensions;
using Express.Interfaces;
using Express.Services.Data;
using Firebase;
using Firebase.Analytics;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Droid.Services
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        /// <summary>
        /// Stays null until Initialize runs; the tracking methods check for this, but
        /// SetCustomUserProperties does not and is only reached after this field is assigned.
        /// </summary>
        private FirebaseAnalytics _firebaseAnalytics;
        private readonly IDeviceIdService _deviceIdService;
        
        public FirebaseAnalyticsService(IDeviceIdService deviceIdService)
        {
            _deviceIdService = deviceIdService;
        }

        public void Initialize(string apiKey, string gcmSenderId, string projectId, string storageBucket, string googleAppId, string databaseUrl)
        {
            var options = new FirebaseOptions.Builder()
                .SetApiKey(apiKey)
                .SetApplicationId(googleAppId)
                .SetDatabaseUrl(databaseUrl)
                .SetGcmSenderId(gcmSenderId)
                .SetProjectId(projectId)
                .SetStorageBucket(storageBucket)
                .Build();

            FirebaseApp.InitializeApp(Android.App.Application.Context, options);

            // The app has to be initialized with the options above before the analytics instance
            // is fetched.
            Initialize();
        }

        public void Initialize()
        {
            _firebaseAnalytics = FirebaseAnalytics.GetInstance(Android.App.Application.Context);

            var deviceId = _deviceIdService.GetOrGenerateDeviceId();

            // With a null or empty device id, no user id or user properties are set, but the
            // analytics instance is still created.
            if (!deviceId.IsNullOrEmpty())
            {
                _firebaseAnalytics.SetUserId(deviceId);
                SetCustomUserProperties();
            }
        }

        public async Task TrackScreen(string screenName)
        {
            // The screen name is passed both as the screen name and as the screen class override.
            _firebaseAnalytics?.SetCurrentScreen(CrossCurrentActivity.Current.Activity, screenName, screenName);
        }

        public async Task TrackEvent(string category, string action, string label = null, int value = 0, Dictionary<uint, string> customDimensions = null)
        {
            var bundle = new Bundle();
            // Every event is logged under the ViewItem event name. Category, action, label and
            // value travel in the bundle's item_category, item_name, term and value parameters.
            bundle.PutString("item_category", category);
            bundle.PutString("item_name", action);
            bundle.PutString("term", label);
            bundle.PutInt("value", value);
            _firebaseAnalytics?.LogEvent(FirebaseAnalytics.Event.ViewItem, bundle);
        }

        public async Task DispatchWithEvent(string category, string action, string label = null, int value = 0, Dictionary<uint, string> customDimensions = null)
        {
            // Forwards unchanged to TrackEvent.
            await TrackEvent(category, action, label, value, customDimensions);
        }

        private void SetCustomUserProperties()
        {
            _firebaseAnalytics.SetUserProperty("MobileDeviceBranding", Android.OS.Build.Manufacturer);

            // Produces "WIDTHxHEIGHT" in pixels, for example "1080x1920" on a 1080 by 1920
            // display.
            var screenResolutionProp = $"{Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels.ToString()}x{Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels.ToString()}";
            _firebaseAnalytics.SetUserProperty("ScreenResolution", screenResolutionProp);

            _firebaseAnalytics.SetUserProperty("ServiceProvider", "current");
        }
    }
}
