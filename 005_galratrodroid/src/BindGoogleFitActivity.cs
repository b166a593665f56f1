/*
 * Turns the phone step counter on or off by binding or unbinding the Google Fit source through
 * BindSportDeviceViewModel. A switch drives bind and unbind. Bind first makes sure the
 * GoogleApiClient with history read scopes is connected, and a connection that needs sign-in goes
 * through a resolution activity whose result re-enters bind through OnActivityResult. After each
 * outcome, updateSwitch resets the switch from the model without re-triggering its handler. When
 * Google Fit is not installed, the switch row is hidden and a button opens its store page.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Fitness;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	[Activity(Label = "BindGoogleFitActivity")]
	public class BindGoogleFitActivity : ActivityBase
	{
		public const String STR_DEVICE_TITLE = "DEVICE_TITLE";
		/// <summary>
		/// Package that is checked on resume to choose between the switch row and the download
		/// button; it is also the package opened in the store.
		/// </summary>
		public const string GOOGLE_FIT_PACKAGE_NAME = "com.google.android.apps.fitness";
		/// <summary>
		/// Request code that OnActivityResult matches to recognise the result of the sign-in
		/// resolution.
		/// </summary>
		public const int GOOGLE_OAUTH_REQUEST_CODE = 0;

		private BindSportDeviceViewModel model;
		private GoogleApiClient fitnessClient;

		private Android.Support.V7.Widget.Toolbar toolbar;
		private TextView toolbarTitle;
		private TextView txtDescription;
		private TextView txtEnableTitle;
		private SwitchCompat scEnableCounter;
		private Button btnDownload;
		private RelativeLayout layoutEnable;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.ActiviityBindThirdParty);

			model = new BindSportDeviceViewModel(ApplicationCore.instance, DeviceIdentifier.GoogleFit);
			registViewModel(model); 
			
			// Built before initUI attaches the switch handler, because bind reads fitnessClient.
			initFitnessClient();
			initToolbar();
			initUI();

		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			releaseUI();
			releaseToolbar();
			releaseFitnessClient();
		}

		protected override void OnResume()
		{
			base.OnResume();
			// Checked again on every resume, so after the user installs Google Fit from the store
			// and returns, the switch row appears.
			updateView();
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Results with other request codes are left to the base call above.
			if (requestCode != GOOGLE_OAUTH_REQUEST_CODE)
			{
				return;
			}

			if (resultCode == Result.Ok)
			{
				bind();
			}
			else
			{
				// A cancelled or failed sign-in puts the switch back to the model's state.
				updateSwitch();
			}
		}
		void initUI()
		{
			txtDescription = FindViewById<TextView>(Resource.Id.txtDescription);
			txtEnableTitle = FindViewById<TextView>(Resource.Id.txtEnableTitle);
			scEnableCounter = FindViewById<SwitchCompat>(Resource.Id.scEnableCounter);
			btnDownload = FindViewById<Button>(Resource.Id.btnDownload);
			layoutEnable = FindViewById<RelativeLayout>(Resource.Id.layoutEnable);

			txtDescription.Text = ApplicationCore.instance.lang("ANDROID_PHONE_STEP_COUNTER_DESCRIPTION");
			txtEnableTitle.Text = ApplicationCore.instance.lang("ENABLE_PHONE_STEP_COUNTER");
			btnDownload.Text = ApplicationCore.instance.lang("DOWNLOAD_GOOGLE_FIT");

			// Starts on only when the model reports a connection and ApplicationCore lists a
			// Google Fit device whose connect_code is empty. It is set before the handler is
			// attached, so it does not trigger bind.
			scEnableCounter.Checked = model.checkIfConnected() && ApplicationCore.instance.ConnectedDevices
				.FirstOrDefault(d => d.id == DeviceIdentifier.GoogleFit && d.connect_code == string.Empty) != null;
			scEnableCounter.CheckedChange += onCheckedChange;
			btnDownload.Click += onButtonClick;

		}

		void initToolbar()
		{
			toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
			toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.toolbarTitle);
			toolbarTitle.Text = Intent.GetStringExtra(STR_DEVICE_TITLE);
			SetSupportActionBar(toolbar);

			SupportActionBar.SetDisplayShowTitleEnabled(false);
		}

		void initFitnessClient()
		{
			GoogleApiClient.Builder builder = new GoogleApiClient.Builder(this);
			builder.AddApi(FitnessClass.HISTORY_API)
				.AddScope(new Scope(Scopes.FitnessActivityRead))
				.AddScope(new Scope(Scopes.FitnessLocationRead))
				.AddConnectionCallbacks(bundle =>
				{
					// Once connected, bind runs again and this time goes on to model.bind.
					bind();
				})
				.AddOnConnectionFailedListener(result =>
				{
					// A failed connection that has a resolution starts the sign-in flow; its result comes back through
					// OnActivityResult under GOOGLE_OAUTH_REQUEST_CODE. Otherwise the switch follows the model.
					if (result.HasResolution)
					{
						result.StartResolutionForResult(this, GOOGLE_OAUTH_REQUEST_CODE);
					}
					else
					{
						updateSwitch();
					}
				});
			fitnessClient = builder.Build();
		}

		/// <summary>
		/// Detaches both handlers before disposing, so no event reaches a released view.
		/// </summary>
		void releaseUI()
		{
			btnDownload.Click -= onButtonClick;
			scEnableCounter.CheckedChange -= onCheckedChange;
			scEnableCounter.Dispose();
			scEnableCounter = null;

			txtDescription.Dispose();
			txtDescription = null;
			txtEnableTitle.Dispose();
			txtEnableTitle = null;
		}

		void releaseToolbar()
		{
			toolbarTitle.Dispose();
			toolbarTitle = null;
			toolbar.Dispose();
			toolbar = null;
		}

		void releaseFitnessClient()
		{
			// Disconnects the client only if it is connected, then disposes it.
			if (fitnessClient.IsConnected)
			{
				fitnessClient.Disconnect();
			}

			fitnessClient.Dispose();
			fitnessClient = null;
		}


		/// <summary>
		/// Scans every installed package without stopping at the first match; the result is true if
		/// any package name equals the argument.
		/// </summary>
		public new bool isPackageExisted(string paceageName)
		{
			bool installed = false;
			foreach (var pkg in PackageManager.GetInstalledPackages(0))
			{
				if (pkg.PackageName.Equals(paceageName))
				{
					installed = true;
				}
			}
			return installed;
		}

		void redirectDownloadPackage(String paceageName)
		{
			try
			{
				// Opens the store app page first; if StartActivity throws, the catch opens the
				// same package on the Play web site.
				Android.Net.Uri uri = Android.Net.Uri.Parse("market://details?id=" + paceageName);
				Intent intent = new Intent(Intent.ActionView, uri);
				StartActivity(intent);
			}
			catch
			{
				Android.Net.Uri uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + paceageName);
				Intent intent = new Intent(Intent.ActionView, uri);
				StartActivity(intent);
			}
		}

		void bind()
		{
			// An unconnected client is connected first and bind returns; the connection callback
			// or the sign-in result then calls bind again.
			if (!fitnessClient.IsConnected)
			{
				fitnessClient.Connect();
				return;
			}
			showLoading();
			// Binds with an empty code, which is the form initUI looks for when setting the
			// starting state.
			model.bind(String.Empty, new AppResultHandler
			{
				Success = result =>
				{
					hideLoading();

					updateSwitch();
				},
				Fail = ex =>
				{
					hideLoading();

					showErrorMessage(ex.Message);

					// After a failure, the switch is reset from the model so it does not stay on.
					updateSwitch();
				},
			});
		}

		void unbind()
		{
			showLoading();
			model.unbind(String.Empty, new AppResultHandler
			{
				Success = result =>
				{
					hideLoading();

					updateSwitch();

				},
				Fail = ex =>
				{
					hideLoading();

					RunOnUiThread(() =>
						showErrorMessage(ex.Message)
						);

					updateSwitch();
				},
			});
		}

		/// <summary>
		/// The switch state sets the direction: on binds and off unbinds.
		/// </summary>
		void onCheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
		{
			if (e.IsChecked)
			{
				bind();
			}
			else
			{
				unbind();
			}
		}

		void onButtonClick(object sender, EventArgs e)
		{
			if (sender == btnDownload)
			{
				redirectDownloadPackage(GOOGLE_FIT_PACKAGE_NAME);
			} 
		}

		void updateView()
		{
			RunOnUiThread(() =>
			{
				bool existGoogleFit = ApplicationCore.instance.isPackageExisted(GOOGLE_FIT_PACKAGE_NAME, PackageManager);
				// Exactly one of the switch row and the download button is visible.
				layoutEnable.Visibility = existGoogleFit ? ViewStates.Visible : ViewStates.Gone;
				btnDownload.Visibility = existGoogleFit ? ViewStates.Gone : ViewStates.Visible;
			});
		}

		void updateSwitch()
		{
			RunOnUiThread(() =>
			{ 
				// The handler is detached while Checked is set from the model, so this change made
				// in code does not call bind or unbind and start a loop.
				scEnableCounter.CheckedChange -= onCheckedChange;
				scEnableCounter.Checked = model.checkIfConnected();
				scEnableCounter.CheckedChange += onCheckedChange;
			});
		}

	}
}
