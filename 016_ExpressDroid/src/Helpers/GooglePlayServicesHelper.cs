/*
 * Checks Google Play services before a map is shown. The two checks each query
 * GoogleApiAvailability separately, and the extension method combines them and raises an error
 * dialog when the map cannot be used.
 */
using Android.Content;
using Android.Gms.Common;
using Express.Interfaces.Dialog;
using Express.Resources;
using Express.Services.Dialog.Parameters;
using MvvmCross;

namespace Express.Droid.Helpers
{
    public static class GooglePlayServicesHelper
    {
        /// <summary>
        /// Result codes compared against the value from IsGooglePlayServicesAvailable.
        /// </summary>
        private const int ServiceDisabled = 3;
        private const int ServiceInvalid = 9;
        private const int ServiceMissing = 1;
        private const int ServiceMissingPermission = 19;
        private const int ServiceUpdating = 18;
        private const int Success = 0;
        private const int ServiceVersionUpdateRequired = 2;

        /// <summary>
        /// Returns true only for Success: IsPresent also accepts ServiceVersionUpdateRequired, but
        /// IsUpdateRequired then rejects it. For any other code the dialog is shown and false is
        /// returned.
        /// </summary>
        public static bool CheckIfCanShowMapAndShowWarningIfNot(this Context context)
        {
            // Resolved before the check, so it is looked up even when no dialog is needed.
            var hudService = Mvx.IoCProvider.Resolve<IProcessHUDService>();
            if (IsPresent(context) && !IsUpdateRequired(context))
                return true;
        
            var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                .AddTitle(General.NoGooglePlayServicesUpdated);
            // The returned task is not awaited, so the method returns false before the dialog
            // closes.
            hudService.ShowDialogAsync(dialogParametersBuilder.Build(), "");

            return false;
        }

        public static bool IsPresent(Context context)
        {
            var isGooglePlayServicesEnabled = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);

            // Only Success and ServiceVersionUpdateRequired count as present; every other code,
            // listed or not, falls to false.
            switch (isGooglePlayServicesEnabled)
            {
                case Success:
                case ServiceVersionUpdateRequired:
                    return true;
                case ServiceMissing:
                case ServiceDisabled:
                case ServiceInvalid:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Queries availability again rather than reusing the value from IsPresent.
        /// </summary>
        public static bool IsUpdateRequired(Context context)
        {
            var isGooglePlayServicesEnabled = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);

            return isGooglePlayServicesEnabled == ServiceVersionUpdateRequired;
        }
    }
}
