/*
 * Scans QR codes with a ZXing fragment and either syncs the decoded text or returns it to the
 * calling activity. The "Source" extra chooses the mode. "BindNBIOTActivity" gets the text back as
 * the "qrCode" result, and any other source shows a progress HUD and passes the text to the
 * scanner view model. The model's success and fail events dismiss the HUD and show a message.
 * OnResume starts scanning once all declared permissions are granted, a 3-second timer triggers
 * autofocus while scanning, and OnPause disposes the timer and stops the scanner.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.OS;
using Android.Util;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZXing;
using ZXing.Mobile;
using System.Timers;

namespace galratro.droid
{
	[Activity (Label = "ScannerActivity")]
	public class ScannerActivity : ActivityBase
	{
		public static readonly string[] RequiredPermissions = new string[] {
			Android.Manifest.Permission.Camera,
			Android.Manifest.Permission.Flashlight
		};

		string source = "";
		galratro.application.AppCore core;
		galratro.application.ScannerViewModel model;

		ZXingScannerFragment scanFragment;
		System.Timers.Timer focusTimer;

		public string description = "";

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			// Without extras, source becomes null, which fails every comparison with
			// "BindNBIOTActivity" and so selects sync mode.
			source = Intent.Extras?.GetString ("Source","");
			core = ApplicationCore.instance;
			model = new galratro.application.ScannerViewModel (core);
			model.SyncSuccess += OnSyncSuccess;
			model.SyncFail += OnSyncFail;

			InitUI ();
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			var requests = new List<string>();
			foreach (var p in RequiredPermissions) {
				// Only permissions declared in the manifest and not yet granted are requested,
				// with code 101. When any are requested, this call does not start scanning.
				if (PlatformChecks.IsPermissionInManifest (this, p) && !PlatformChecks.IsPermissionGranted (this, p)) {
					requests.Add (p);
				}
			}

			if (requests.Any()) {
				PlatformChecks.RequestPermissions (this, requests.ToArray (), 101);
			} else {
				Scan ();
			}
		}

		protected override void OnPause ()
		{
			focusTimer?.Dispose ();
			scanFragment.StopScanning ();
			base.OnPause ();
		}

		void InitUI ()
		{
			SetContentView (Resource.Layout.Scanner);

			scanFragment = new ZXingScannerFragment ();
			scanFragment.UseCustomOverlayView = true;
			SupportFragmentManager
				.BeginTransaction ()
				.Replace (Resource.Id.scannerView, scanFragment)
				.Commit ();

			FindViewById<TextView> (Resource.Id.topTitle).Text = core.lang(source == "BindNBIOTActivity" ? "SCAN_DEVICE_BY_QRCODE" : "SCANNER_QRCODE_UPLOAD");

			TextView guideMessage = FindViewById<TextView> (Resource.Id.guideMessage);
			if (source == "BindNBIOTActivity")
				guideMessage.Text += core.lang ("PRESS_BACK_TO_INPUT_SERIAL_NO");

			FindViewById<ImageButton>(Resource.Id.buttonSide).Click += (object sender, EventArgs e) => 	{
				Finish();
			};
		}

		void Scan(){
			// Disposing the previous timer keeps repeated resumes from piling up several autofocus
			// timers.
			focusTimer?.Dispose ();
			System.Timers.Timer timer = new System.Timers.Timer ();
			focusTimer = timer;
			timer.Interval = 3000;
			timer.Elapsed += Timer_Elapsed;
			timer.Start ();

			var options = new MobileBarcodeScanningOptions {
				AutoRotate = false,
				PossibleFormats = new List<BarcodeFormat>(new[] { BarcodeFormat.QR_CODE }),
				CameraResolutionSelector = delegate(List<CameraResolution> availableResolutions) {
					foreach (var resolution in availableResolutions)
					{
						System.Console.WriteLine ("Resolution: " + resolution.Width+ "x" + resolution.Height);                                         
					}

					// The selector only logs each offered resolution and returns null instead of
					// choosing one.
					return null;
				}
			};

			// Start Scanning
			scanFragment.StartScanning( (result) => {
				// Process Result
				if(result == null || string.IsNullOrEmpty(result.Text))
					return;

				// Pausing analysis makes one scan produce one sync or result. Detaching the
				// handler stops autofocus, although the timer keeps running.
				scanFragment.PauseAnalysis ();
				timer.Elapsed -= Timer_Elapsed;
				if (source != "BindNBIOTActivity") {
					// The HUD is shown through RunOnUiThread, and the sync call follows it.
					RunOnUiThread (()=>{
						ProgressHUD.SetLabel (core.lang ("SYNC_VALUE")).Show ();
					});
					model.SyncMeasureValue (result.Text);
				} else {
					Intent data = new Intent ();
					data.PutExtra("qrCode", result.Text);
					SetResult (Android.App.Result.Ok, data);
					Finish ();
				}
			}, options);
		}

		private void Timer_Elapsed (object sender, ElapsedEventArgs e)
		{
			scanFragment.AutoFocus ();
		}

		void OnSyncSuccess(string result)
		{
			RunOnUiThread (() => {
				if (ProgressHUD.IsShowing ())
					ProgressHUD.Dismiss ();
			});
			// The message callback finishes this activity, then reopens the home tab with ClearTop
			// and the "OVERVIEW" target.
			showMessage (core.lang ("SYNC_SUCCESS"), result, () => {
				Finish();
				Intent intent = new Intent (this, typeof(HomeTabActivity));
				intent.AddFlags (ActivityFlags.ClearTop);
				intent.PutExtra ("TARGET", "OVERVIEW");
				StartActivity(intent); // Return to the first page
			});
		}

		void OnSyncFail(Exception ex)
		{
			RunOnUiThread (() => {
				if (ProgressHUD.IsShowing ())
					ProgressHUD.Dismiss ();
			});
			showMessage (core.lang ("SYNC_FAIL"), core.lang ("INVALID_QRCODE"),()=>{				
				// After a failed sync, analysis resumes so another code can be scanned. Autofocus
				// stays detached until Scan runs again.
				scanFragment.ResumeAnalysis();
			});
		}
	}
}
