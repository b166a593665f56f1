/*
 * Chooses which binding activity to open for a device definition and starts it with a page title
 * and, for activities that serve several models, the numeric device id. The title is the device
 * name and description joined by a space, except for Google Fit, which uses the name alone.
 * Several identifiers share one activity and are told apart only by the INT_DEVICE_MODEL extra. An
 * identifier without a case in the switch starts nothing.
 */
using Android.Content;
using galratro.domain;
using galratro.droid;

namespace galratro.droid
{
    public class DeviceBindingHelper
    {
        public static void startActivityForDevice(Context context, Device deviceDefine)
        {
            // For example, name "X" and desc "Y" give the title "X Y".
            string deviceTitle = string.Format("{0} {1}", deviceDefine.name, deviceDefine.desc);

            switch (deviceDefine.id)
            {
                // Google Fit replaces the combined title with the name alone and passes no device
                // id.
                case DeviceIdentifier.GoogleFit:
                    {
                        deviceTitle = deviceDefine.name;
                        var intent = new Intent(context, typeof(BindGoogleFitActivity));
                        intent.PutExtra(BindGoogleFitActivity.STR_DEVICE_TITLE, deviceTitle);
                        context.StartActivity(intent);
                        break;
                    }
                case DeviceIdentifier.MISFIT:
                    {
                        var intent = new Intent(context, typeof(BindMisfitActivity));
                        intent.PutExtra(BindMisfitActivity.STR_DEVICE_TITLE, deviceTitle);
                        context.StartActivity(intent);
                        break;
                    }
                case DeviceIdentifier.MIBAND:
                    {
                        var intent = new Intent(context, typeof(BindMibandActivity));
                        intent.PutExtra(BindMibandActivity.STR_DEVICE_TITLE, deviceTitle);
                        context.StartActivity(intent);
                        break;
                    }
                // These activities serve more than one model, so the id is passed as an int for
                // the activity to cast back.
                case DeviceIdentifier.eBPM200PT:
                case DeviceIdentifier.FORA_NB_IOT:
                    {
                        var intent = new Intent(context, typeof(BindNBIOTActivity));
                        intent.PutExtra(BindNBIOTActivity.INT_DEVICE_MODEL, (int)deviceDefine.id);
                        intent.PutExtra(BindNBIOTActivity.STR_DEVICE_TITLE, deviceTitle);
                        context.StartActivity(intent);
                        break;
                    }
                case DeviceIdentifier.ForaA35:
                case DeviceIdentifier.ForaD35:
                case DeviceIdentifier.FORA_IR40:
                    {
                        var intent = new Intent(context, typeof(BindAPIActivity));
                        intent.PutExtra(BindAPIActivity.INT_DEVICE_MODEL, (int)deviceDefine.id);
                        intent.PutExtra(BindAPIActivity.STR_DEVICE_TITLE, deviceTitle);
                        context.StartActivity(intent);

                        break;
                    }
                // All of these models share the Bluetooth list activity, which reads the id to
                // build its view model.
                case DeviceIdentifier.FMD_555:
                case DeviceIdentifier.FMD_556:
                case DeviceIdentifier.FMD_558:
                case DeviceIdentifier.iBuddyPOD:
                case DeviceIdentifier.FMD_075:
                case DeviceIdentifier.FMD_210:
                case DeviceIdentifier.FORA_IR20:
                case DeviceIdentifier.FORA_D40G:
                    {
                        var intent = new Intent(context, typeof(BindForaBleDeviceActivity));
                        intent.PutExtra(BindForaBleDeviceActivity.INT_DEVICE_MODEL, (int)deviceDefine.id);
                        intent.PutExtra(BindForaBleDeviceActivity.STR_DEVICE_TITLE, deviceTitle);
                        context.StartActivity(intent);

                        break;
                    }
                case DeviceIdentifier.VII_788BT:
                    {
                        var intent = new Intent(context, typeof(BindBLEMeasureDeviceActivity));
                        intent.PutExtra(BindForaBleDeviceActivity.INT_DEVICE_MODEL, (int)deviceDefine.id);
                        intent.PutExtra(BindForaBleDeviceActivity.STR_DEVICE_TITLE, deviceTitle);
                        context.StartActivity(intent);
                        break;
                    }
                case DeviceIdentifier.Omron_BP:
                case DeviceIdentifier.Omron_SPO2:
                    {

                        var intent = new Intent(context, typeof(BindOmronActivity));
                        intent.PutExtra(BindOmronActivity.INT_DEVICE_MODEL, (int)deviceDefine.id);
                        intent.PutExtra(BindOmronActivity.STR_DEVICE_TITLE, deviceTitle);
                        context.StartActivity(intent);
                        break;
                    }
                // Garmin, like Google Fit and the fitness bands above, receives only the title.
                case DeviceIdentifier.GARMIN:
                    {
                        var intent = new Intent(context, typeof(BindGarminActivity));
                        intent.PutExtra(BindGarminActivity.STR_DEVICE_TITLE, deviceTitle);
                        context.StartActivity(intent);
                        break;
                    }

            }
        }

    }
}
