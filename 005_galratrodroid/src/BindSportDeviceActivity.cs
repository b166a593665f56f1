/*
 * Reads the device kind handed over in the starting intent as an integer extra and casts it to
 * DeviceIdentifier.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using galratro.application;
using galratro.domain;

namespace galratro.droid {
    [Activity(Label="BindSportDeviceActivity")]
    public class BindSportDeviceActivity : ActivityBase {
        public const String INT_DEVICE_MODEL = "DEVICE_MODEL";

        BindSportDeviceViewModel model;

        DeviceIdentifier deviceModel;

        DeviceListAdapter adapter;

        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);

            // A missing DEVICE_MODEL extra gives 0, which is cast to DeviceIdentifier as it is.
            deviceModel = (DeviceIdentifier) this.Intent.GetIntExtra(INT_DEVICE_MODEL, 0);
        }

    }
}
