/*
 * Debug activity that shows the view model's web API environment text and backs up the files at
 * DatabasePath and DebugDatabasePath to the public Downloads folder under timestamped names.
 * Clicking the export button runs CopyDbToPublic, which checks storage read and write permissions
 * and requests both if either is missing. It copies only when Downloads is writable, and each copy
 * goes through CopyFile, which reports the outcome in a toast.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Express.Interfaces;
using Express.ViewModels;
using Java.IO;
using Java.Nio.Channels;
using MvvmCross;
using MvvmCross.Droid.Support.V4;
using System;
using Xamarin.Essentials;

namespace Express.Droid.Views
{
    [Register("express.droid.views.DebugView")]
    [Activity(Label = "DebugView", LaunchMode = LaunchMode.SingleInstance)]
    public class DebugView : MvxFragmentActivity<DebugViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.view_debug);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);

            var dbBackupBtn = FindViewById<Button>(Resource.Id.dbexport_button);
            
            var environmentName = FindViewById<TextView>(Resource.Id.environment_name);
            // The environment label is refreshed from the view model each time window focus
            // changes.
            environmentName.Text = ViewModel.WebApiEnvironmentText;

            dbBackupBtn.Click += CopyDbToPublic;
        }

        private async void CopyDbToPublic(object sender, EventArgs e)
        {
            try
            {
                // Both backups are written into this shared Downloads directory.
                Java.IO.File sd = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);

                var permService = Mvx.IoCProvider.Resolve<IPermissionsService>();

                var status = await permService.IsPermissionGranted<Permissions.StorageRead>();

                // Write permission is checked only when read is granted, so status ends up true
                // only if both are granted.
                if (status)
                {
                    status = await permService.IsPermissionGranted<Permissions.StorageWrite>();
                }

                if (!status)
                {
                    // Whether copying goes ahead is decided by the CanWrite check below, not by
                    // these request results.
                    var storageReadStatus = await permService.RequestPermission<Permissions.StorageRead>();
                    var storageWriteStatus = await permService.RequestPermission<Permissions.StorageWrite>();
                }

                if (sd.CanWrite())
                {
                    // ToFileTime gives the current time as a Windows file time in 100-nanosecond
                    // intervals since 1601 UTC, so each export gets a new name instead of
                    // overwriting an earlier backup.
                    string backupDBPath = String.Format("Express_database_bak{0}.db",
                       DateTime.Now.ToFileTime());
                    var currentDB = new Java.IO.File(ViewModel.DatabasePath);
                    var backupDB = new Java.IO.File(sd, backupDBPath);

                    CopyFile(currentDB, backupDB, backupDBPath);

                    backupDBPath = String.Format("Express_logs_bak{0}.db",
                       DateTime.Now.ToFileTime());
                    currentDB = new Java.IO.File(ViewModel.DebugDatabasePath);
                    backupDB = new Java.IO.File(sd, backupDBPath);

                    CopyFile(currentDB, backupDB, backupDBPath);
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the permission service or file setup are shown as a long toast
                // with their message; failures during a copy are handled inside CopyFile.
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Copies one file through NIO channels; a missing source is skipped without a toast, and
        /// any exception becomes a short toast naming the backup file.
        /// </summary>
        private void CopyFile(Java.IO.File currentDB, Java.IO.File backupDB, string backupDBPath)
        {
            try
            {
                if (currentDB.Exists())
                {
                    var src = new FileInputStream(currentDB).Channel;
                    var dst = new FileOutputStream(backupDB).Channel;
                    // Transfers the source's full size into the new output file, starting at its
                    // position 0.
                    dst.TransferFrom(src, 0, src.Size());
                    src.Close();
                    dst.Close();

                    Toast.MakeText(this, "Saved copy " + backupDB.Path, ToastLength.Short).Show();
                }
            }
            catch (Exception)
            {
                Toast.MakeText(this, "DB file " + backupDB.Name + " save failed", ToastLength.Short).Show();
            }
        }

    }
}
