/*
 * A base activity that listens to the shared app core for device sync events. When a device asks
 * to sync, it shows a confirm popup. After a successful sync it reports how many distinct values
 * arrived, and for blood sugar readings it lets the user pick a time slot for each reading before
 * saving. The SyncDeviceRequest handler is attached only between OnResume and OnPause, detaches
 * itself while its prompt is open, and is attached again after cancel, success or failure. The
 * success and failure handlers stay attached from OnCreate to OnDestroy but do nothing outside the
 * foreground. The class also provides loading indicators, message dialogs that are shown only
 * while the activity is visible, and, on resume, a redirect to the page the core has queued.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Views;
using Android.OS;
using Android.Preferences;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Widget;
using AndroidCore = Android.App.Application;
using Android.Runtime;
using galratro.domain;
using Android.Widget;
using Android.Support.V7.App;
using Android.Support.V4.App;
using Android.Content.PM;
using System.Diagnostics;
using galratro.application;

namespace galratro.droid {
    [Activity(Label = "ActivityBase")]
    public class ActivityBase : AppCompatActivity, IDialogInterfaceOnClickListener {
        /// <summary>
        /// Set in OnResume and cleared in OnPause; every sync handler returns early while it is
        /// false.
        /// </summary>
        protected bool isInForegroundLifetime { get; private set; }
        /// <summary>
        /// Set in OnStart and cleared in OnStop; showMessage does nothing while it is false.
        /// </summary>
        protected bool isInVisibleLifetime { get; private set; }

        /// <summary>
        /// Assigned in OnCreate from ApplicationCore.instance, so no member that uses it may run
        /// before OnCreate.
        /// </summary>
        private AppCore core;
        /// <summary>
        /// Non-cancelable "Loading..." dialog driven by showLoading and hideLoading; view model
        /// errors wired through registViewModel also hide it.
        /// </summary>
        protected ProgressDialog _progressDialog;

        /// <summary>
        /// Overlay shown while a confirmed device sync runs; the success and failure handlers
        /// dismiss it.
        /// </summary>
        protected KProgressHUD.KProgressHUD ProgressHUD;

        /// <summary>
        /// Language key whose translation replaces the generic aggregate exception text in
        /// showErrorMessage.
        /// </summary>
        private const string NETWORK_ERROR = "NETWORK_ERROR";


        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState){
            base.OnCreate(savedInstanceState);

			core = ApplicationCore.instance;

			// Clearing a leftover requested device means the equality check in OnSyncDeviceRequest
			// does not swallow the next request from that same device.
			if(core.RequestedDevice != null) {
				core.removeRequestedDevice(core.RequestedDevice);
			}
	
			// These stay attached until OnDestroy, so the core keeps a reference to this activity
			// until then.
			core.SyncDeviceSuccess += OnSyncDeviceSuccess;
			core.SyncDeviceFail += OnSyncDeviceFail;

			this.RequestedOrientation = ScreenOrientation.Portrait;

			_progressDialog = new ProgressDialog(this);

			_progressDialog.SetMessage("Loading...");
			_progressDialog.SetCancelable(false);
			_progressDialog.SetCanceledOnTouchOutside(false);

			// Only permissions not yet granted are collected, and a request goes out only when at
			// least one is missing; the request code matches the one in
			// requestLocationPermissions.
			List<string> permissions = new List<string> ();

			if (CheckCallingOrSelfPermission("android.permission.ACCESS_FINE_LOCATION") != Permission.Granted) {
				permissions.Add ("android.permission.ACCESS_FINE_LOCATION");
			}
			
			if (CheckCallingOrSelfPermission("android.permission.ACCESS_COARSE_LOCATION") != Permission.Granted) {
				permissions.Add ("android.permission.ACCESS_COARSE_LOCATION");
			}

			if (CheckCallingOrSelfPermission("android.permission.READ_EXTERNAL_STORAGE") != Permission.Granted) {
				permissions.Add ("android.permission.READ_EXTERNAL_STORAGE");
			}

            if (CheckCallingOrSelfPermission("android.permission.CAMERA") != Permission.Granted) {
                permissions.Add("android.permission.CAMERA");
            }

			if (permissions.Count > 0) {
				ActivityCompat.RequestPermissions (this, permissions.ToArray (), 15442);
			}

            ApplicationCore.instance.registCurrentActivity(this);

            // The HUD window is transparent and the screen behind it is dimmed by half.
            ProgressHUD = KProgressHUD.KProgressHUD.Create(this, KProgressHUD.KProgressHUD.Style.SpinnerIndeterminate);
            ProgressHUD.SetWindowColor(Color.Transparent);
            ProgressHUD.SetDimAmount(0.5f);


            //Fix scaled text problem
            if (this.Resources.DisplayMetrics.ScaledDensity > 3 && this.Resources.DisplayMetrics.ScaledDensity > this.Resources.Configuration.FontScale) {
                // Dividing by the user's font scale takes that scale back out of the scaled
                // density. For example, ScaledDensity 3.5 with FontScale 1.25 passes both checks
                // and becomes 2.8. At FontScale 1 the value is unchanged.
                this.Resources.DisplayMetrics.ScaledDensity = this.Resources.DisplayMetrics.ScaledDensity / this.Resources.Configuration.FontScale;
            }
        }

        /// <summary>
        /// The location-only part of the request made in OnCreate, for subclasses that need to ask
        /// again later.
        /// </summary>
        protected void requestLocationPermissions() {
            List<string> permissions = new List<string>();

            if (CheckCallingOrSelfPermission("android.permission.ACCESS_FINE_LOCATION") != Permission.Granted) {
                permissions.Add("android.permission.ACCESS_FINE_LOCATION");
            }

            if (CheckCallingOrSelfPermission("android.permission.ACCESS_COARSE_LOCATION") != Permission.Granted) {
                permissions.Add("android.permission.ACCESS_COARSE_LOCATION");
            }

            if (permissions.Count > 0) {
                ActivityCompat.RequestPermissions(this, permissions.ToArray(), 15442);
            }
        }

        protected override void OnStart() {
            base.OnStart();
            isInVisibleLifetime = true;
        }

        protected override void OnResume(){
			base.OnResume();
			// Attaching here and detaching in OnPause keeps sync prompts on the activity that is
			// in the foreground.
			core.SyncDeviceRequest += OnSyncDeviceRequest;
            isInForegroundLifetime = true;
			// A redirect is attempted only after both the current user and the related users are
			// loaded in the core.
			if (core.CurrentUser != null && core.RelatedUsers != null){
				this.redirectPage();
			}
        }

		protected override void OnPause(){
			base.OnPause();
			core.SyncDeviceRequest -= OnSyncDeviceRequest;
            isInForegroundLifetime = false;
        }

        protected override void OnStop()
        {
            base.OnStop();
            isInVisibleLifetime = false;
        }

        /// <summary>
        /// The core may raise this off the UI thread, so the popup is built inside RunOnUiThread.
        /// The foreground check runs first, so a paused activity never queues a prompt.
        /// </summary>
        private void OnSyncDeviceRequest(Device device){
            if (!isInForegroundLifetime) {
                return;
            }

            GC.Collect();

            this.RunOnUiThread(()=>{
                // The handler detaches itself so further requests are not handled while this
                // prompt is pending. The cancel button and the success and failure handlers attach
                // it again.
                core.SyncDeviceRequest -= OnSyncDeviceRequest;

                if (core.RequestedDevice == device) {
				    return;
			    }
    		
			    // Marks the device as pending in the core; the cancel button removes it again.
			    core.addRequestedDevice(device);

			    LayoutInflater inflater = GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
			    View popupLayout = inflater.Inflate(Resource.Layout.SyncPopup, null, false);

			    TextView txtTitle = popupLayout.FindViewById<TextView>(Resource.Id.txtTitle);
			    TextView txtContent = popupLayout.FindViewById<TextView>(Resource.Id.txtContent);
			    ImageView imgDevice = popupLayout.FindViewById<ImageView>(Resource.Id.imgDevice);
				Button btnConfirm = popupLayout.FindViewById<Button>(Resource.Id.btnConfirm);
				Button btnCancel = popupLayout.FindViewById<Button>(Resource.Id.btnCancel);

			    txtTitle.Text = core.lang("CHECK_SYNC_DEVICE_WITHOUT_NAME");
			    txtContent.Text = device.name + device.desc;

			    // Loads the device icon into imgDevice from device.icon while the popup is already
			    // showing.
			    ImageDownloader imageDownloader = new ImageDownloader(imgDevice);

			    imageDownloader.Execute(device.icon);

			    btnConfirm.Text = core.lang("CONFIRM");
			    btnCancel.Text = core.lang("CANCEL");

				Dialog dialog = PopupViewHelper.Popup (this, popupLayout);

				// Confirm starts the query and leaves the HUD up. The result comes back through
				// SyncDeviceSuccess or SyncDeviceFail, which hide the HUD and attach the request
				// handler again.
				btnConfirm.Click += (object obj, EventArgs arg) => {
					if (dialog.IsShowing) {
						dialog.Dismiss();
					}

					this.ProgressHUD.SetLabel(core.lang("SYNC_VALUE")).Show();
					this.core.queryValuesOfDevice(device);
				};

				// Cancel clears the pending device and attaches the handler again, so the next
				// request opens a new prompt.
				btnCancel.Click += (object obj, EventArgs arg) => {
					if (dialog.IsShowing) {
						dialog.Dismiss();
					}
		
					this.core.removeRequestedDevice(device);
					this.core.SyncDeviceRequest += OnSyncDeviceRequest;
				};
            });
		}

		private void OnSyncDeviceSuccess(IEnumerable<MeasureValue> values){
            if (!isInForegroundLifetime) {
                return;
            }

            this.RunOnUiThread(()=>{
                if (this.ProgressHUD.IsShowing()) {
                    this.ProgressHUD.Dismiss();
                }

			    // Values are counted by distinct guid, so readings that share a guid count once.
			    // For example, guids a, a and b give 2.
			    int countOfValues = values.Count() == 0 || values == null? 0 : values.GroupBy(o => o.guid).Count();

			    Toast toast = Toast.MakeText(this, string.Format(core.lang("BLE_SYNC_DATA_NUMBER"), countOfValues), ToastLength.Short);

			    toast.SetGravity(GravityFlags.Center, 0, 0);
			    toast.Show();

			    // If any value is a BloodSugar, the time slot popup opens. Otherwise the values
			    // are only grouped by date through the view model.
			    if (values.Count(o => o.GetType() == typeof(galratro.domain.BloodSugar)) > 0) {
					ShowMeasuringEndModifyTimeSlotView (values);
				} else {
					MeasuringEndModifyViewModel model = new MeasuringEndModifyViewModel (core);
					model.MeasureValuesGroupByDate (values);
				}
				
    		
			    // Only activities implementing IHistoryViewModelProvider refresh; they supply the
			    // work by overriding RefreshMeasureValueAfterSync.
			    if (this is IHistoryViewModelProvider) {
					RefreshMeasureValueAfterSync ();
			    }
            });

            // This runs on the calling thread right after the UI work is posted, not after that
            // work finishes.
            core.SyncDeviceRequest += OnSyncDeviceRequest;
		}

		/// <summary>
		/// Empty hook; it is called after a successful sync only when the activity implements
		/// IHistoryViewModelProvider.
		/// </summary>
		protected virtual void RefreshMeasureValueAfterSync(){
		}

		/// <summary>
		/// On failure, only the HUD is dismissed and the request handler attached again; no message
		/// is shown.
		/// </summary>
		private void OnSyncDeviceFail(Exception ex){
            if (!isInForegroundLifetime) {
                return;
            }

            this.RunOnUiThread(()=>{
                if (this.ProgressHUD.IsShowing()) {
                    this.ProgressHUD.Dismiss();
                }
            });

			core.SyncDeviceRequest += OnSyncDeviceRequest;
		}

		/// <summary>
		/// Every element must be a BloodSugar because both foreach loops cast each value. Each
		/// reading's slot is reset to "PRN" before the user edits it.
		/// </summary>
		private void ShowMeasuringEndModifyTimeSlotView(IEnumerable<MeasureValue> values) {
			foreach (galratro.domain.BloodSugar bloodSugar in values) {
				bloodSugar.timeSlot = "PRN";
			}

			MeasuringEndModifyViewModel model = new MeasuringEndModifyViewModel (core);

			Dictionary<String, List<MeasureValue>> valuesGroupByDate = model.MeasureValuesGroupByDate (values);

			// With no date groups, no popup opens; the readings keep "PRN" and are not saved here.
			if (valuesGroupByDate.Count == 0) {
				return;
			}				

			LayoutInflater inflater = GetSystemService (Context.LayoutInflaterService) as LayoutInflater;
			View popupLayout = inflater.Inflate (Resource.Layout.MeasureEndModifyTimeSlotPopup, null, false);

			TextView txtTitle = popupLayout.FindViewById<TextView> (Resource.Id.txtTitle);
			TextView txtContent = popupLayout.FindViewById<TextView> (Resource.Id.txtContent);
            ListView lstMeasureValues = popupLayout.FindViewById<ListView>(Resource.Id.lstMeasureValues);
			Button btnConfirm = popupLayout.FindViewById<Button> (Resource.Id.btnConfirm);
			Button btnCancel = popupLayout.FindViewById<Button> (Resource.Id.btnCancel);

			txtTitle.Text = core.lang("TAG_BLOOD_SUGAR_TIME_SLOT_TITLE");
			txtContent.Text = core.lang("TAG_BLOOD_SUGAR_TIME_SLOT_CONTENT");

			btnConfirm.Text = core.lang("CONFIRM");
			btnCancel.Text = core.lang("CANCEL");

			// The adapter writes picker choices straight into the BloodSugar objects, which is
			// what the confirm button then saves.
			lstMeasureValues.Adapter = new MeasuringEndModifyAdapter(this, valuesGroupByDate);
            
			Dialog dialog = PopupViewHelper.Popup (this, popupLayout);

			// Confirm stamps every reading with the current UTC time and saves them all. Cancel
			// leaves the edited slots on the objects without saving them.
			btnConfirm.Click += (object sender, EventArgs e) => {
                foreach (galratro.domain.BloodSugar value in values) {
                    value.update_time = DateTime.Now.ToUniversalTime();
                }

                model.UpdateValues(values);
				dialog.Dismiss ();
			};

			btnCancel.Click += (object sender, EventArgs e) => {
				dialog.Dismiss ();
			};
        }

        /// <summary>
        /// Cached in view.Tag so that recycled rows skip the FindViewById lookups; it derives from
        /// Java.Lang.Object because Tag holds a Java object.
        /// </summary>
        private class Holder : Java.Lang.Object {
			public TextView txtDate { get; set; }
			public LinearLayout dataArea { get; set; }
		}

		/// <summary>
		/// Shows one row per date key, and each row lists one item per reading for that date with a
		/// tappable time slot.
		/// </summary>
		private class MeasuringEndModifyAdapter : BaseAdapter {

			private Context context;
			private galratro.application.AppCore core;

			private Dictionary<string, List<MeasureValue>> values;

			LayoutInflater inflater;

			/// <summary>
			/// Fixed slot order whose indices are the picker positions; a new list is built on each
			/// access.
			/// </summary>
			private List<string> Keys{
				get{
					List<string> res = new List<string> ();

					res.Add ("PRN");
					res.Add ("AC0");
					res.Add ("AC_B");
					res.Add ("PC_B");
					res.Add ("AC_L");
					res.Add ("PC_L");
					res.Add ("AC_D");
					res.Add ("PC_D");
					res.Add ("HS");

					return res;
				}
			}

			/// <summary>
			/// Translated labels in the same order as Keys, so a picker index maps straight back to
			/// a key.
			/// </summary>
			private string[] DisplayedValues{
				get{
					return this.Keys.Select (k => core.lang (k)).ToArray();
				}
			}

			public MeasuringEndModifyAdapter (Context context, Dictionary<string, List<MeasureValue>> values) {
				this.context = context;
				core = ApplicationCore.instance;
				this.values = values;
				this.inflater = LayoutInflater.From (context);
			}

			/// <summary>
			/// One row per date group.
			/// </summary>
			public override int Count {
				get {
					return values.Count;
				}
			}

			public override Java.Lang.Object GetItem (int position) {
				return position;
			}

			public override long GetItemId (int position) {
				return position;
			}

			public override View GetView (int position, View convertView, ViewGroup parent) {
				Holder holder;

				View view = convertView;
				// Row order follows the dictionary's key enumeration order, and the key list is
				// rebuilt for every row.
				string key =  values.Keys.ToList()[position];

				if (view == null) {
					holder = new Holder ();

					view = this.inflater.Inflate (Resource.Layout.MeasureEndModifyWrapperItem, null);
					holder.txtDate = view.FindViewById<TextView> (Resource.Id.dataKey);
					holder.dataArea = view.FindViewById<LinearLayout> (Resource.Id.dataArea);

					view.Tag = holder;
				} else {
					holder = view.Tag as Holder;
				}

				holder.txtDate.Text = key;

				// A recycled row still holds the previous row's items, so they are removed before
				// new ones are added.
				holder.dataArea.RemoveAllViews ();

				foreach (MeasureValue value in values [key]) {
					View itemView = this.inflater.Inflate (Resource.Layout.MeasureEndModifyItem, null);

					TextView txtValue = itemView.FindViewById<TextView> (Resource.Id.txtValue);
					TextView txtTime = itemView.FindViewById<TextView> (Resource.Id.txtTime);
					TextView txtTimeSlot = itemView.FindViewById<TextView> (Resource.Id.txtTimeSlot);

					BloodSugar bloodSugar = (BloodSugar)value;

					this.SetCellByCondition (itemView, bloodSugar);

					txtValue.Text = bloodSugar.bg.ToString ();

					txtTime.Text = bloodSugar.local_date_time.ToString ("HH:mm");

					// A reading with no slot gets "PRN", which is written back to the reading
					// itself.
					if (string.IsNullOrEmpty(bloodSugar.timeSlot)) {
                        bloodSugar.timeSlot = "PRN";
					}

					txtTimeSlot.Text = core.lang (bloodSugar.timeSlot);

					itemView.Click += (object sender, EventArgs e) => {

						// A slot that is not in Keys gives -1, which is passed to the picker as
						// the initial selection.
						int selectIndex = Keys.IndexOf(bloodSugar.timeSlot);

						// The picker callback stores the chosen key on the reading and refreshes
						// the label, the text color and the icon for that item.
						PopupViewHelper.PopupPicker (this.context, DisplayedValues, selectIndex, (int SelectIndex) =>{
							bloodSugar.timeSlot = this.Keys[SelectIndex];

							txtTimeSlot.Text = core.lang (bloodSugar.timeSlot);

							this.SetCellByCondition (itemView, bloodSugar);
						});
					};

					holder.dataArea.AddView (itemView);
				}

				return view;
			}

			/// <summary>
			/// The text color and the state icon both come from core.check of the reading against
			/// the current user.
			/// </summary>
			private void SetCellByCondition(View view, BloodSugar value) {
				var condition = core.check (value, core.CurrentUser);

				TextView txtValue = view.FindViewById<TextView> (Resource.Id.txtValue);
				ImageView imgViewState = view.FindViewById<ImageView> (Resource.Id.imgViewState);

				txtValue.SetTextColor (Color.ParseColor (core.color (condition)));
				imgViewState.SetImageResource (GetIcon(condition));
			}

			/// <summary>
			/// Conditions not listed here return 0, which is not a drawable resource id.
			/// </summary>
			private int GetIcon(BloodSugarCondition condition) {
				switch (condition) {
				case BloodSugarCondition.Normal:
					return Resource.Drawable.ic_arrow_down;
				case BloodSugarCondition.Higher:
					return Resource.Drawable.ic_error;
				case BloodSugarCondition.WarnHigher:
					return Resource.Drawable.ic_notice;
				case BloodSugarCondition.Lower:
					return Resource.Drawable.ic_attetion;
				default:
					return 0;
				}
			}
		}

        /// <summary>
        /// Any error the view model raises hides the loading dialog and shows the message as an
        /// error.
        /// </summary>
        protected void registViewModel(ViewModelBase _model) {
            _model.ErrorOccured += (object sender, string msg) => {
                this.hideLoading();

                this.showErrorMessage(msg);
            };
        }

		public void hideLoading() {
			if (_progressDialog.IsShowing) {
				_progressDialog.Dismiss();
			}
		}

		public void showLoading() {
			if (!_progressDialog.IsShowing) {
				_progressDialog.Show();
			}
		}

        protected void showErrorMessage(string msg){
            // This text is .NET's default AggregateException message, so it is replaced by the
            // translated network error.
            if (msg.Equals("One or more errors occurred.")) {
                msg = core.lang(NETWORK_ERROR);
            }

            showMessage(core.lang("ERROR"), msg);
        }

        protected  void showErrorMessage(string msg, Action confirmHandler){
            showMessage(core.lang("ERROR"), msg, confirmHandler);
        }

		protected void showMessage(string title, string msg){
			showMessage (title, msg, null);
		}

		/// <summary>
		/// Dialogs are skipped when the activity is not visible or is finishing. The handler runs
		/// before the non-cancelable dialog is dismissed.
		/// </summary>
		protected void showMessage(string title, string msg, Action confirmHandler){
            if (!isInVisibleLifetime) {
                return;
            }

            this.RunOnUiThread(()=>{
                if (this.IsFinishing) { return; }

                new Android.App.AlertDialog.Builder(this).SetTitle(title).SetMessage(msg).SetCancelable(false).SetPositiveButton(core.lang("CONFIRM"), (object sender, DialogClickEventArgs e) => {
                    if (confirmHandler != null) { confirmHandler(); }
                    (sender as Android.App.AlertDialog).Dismiss();
                }).Show();
            });
		}

		public void OnClick(IDialogInterface dialog, int which) {
		}

		/// <summary>
		/// Takes the next pending page from the core; null or empty means nothing to open.
		/// </summary>
		public void redirectPage(){
			String pageToRedirect = this.core.nextRedirectPage();

			if (!String.IsNullOrEmpty(pageToRedirect)) {
				Uri uri = new Uri(pageToRedirect);

				// A diary link whose hid belongs neither to the current user nor to a related user
				// shows a notice instead of opening.
				if (uri.Authority == "diary") {
					// A missing hid or diaryId becomes an empty string.
					var queryParams = AppCore.parseQueryPart(uri.Query);

					string hid = queryParams.Keys.Contains("hid") ? queryParams["hid"] : string.Empty;
					string diaryId = queryParams.Keys.Contains("diaryId") ? queryParams["diaryId"] : string.Empty;

					if (this.core.userWithHID(hid) != this.core.CurrentUser && !this.core.hasRelatedUser(hid)) {
						this.showMessage(string.Empty, this.core.lang("CANCEL_FOLLOW"));
						return;
					} //else get hid diary and check whether the diary is deleted
					else {
						// The diary is fetched for the user who owns the hid. A deleted diary
						// shows a notice, and any other result, including null, opens the page.
						// Only Success is handled.
						this.core.getHealthDiaryById(diaryId, this.core.userWithHID(hid), new AppResultHandler<HealthDiary>() {
							Success = (HealthDiary result) => {
								if (result != null && result.state == "deleted") {
									this.showMessage(string.Empty, this.core.lang("RECORD_WAS_DELETED"));
								} else {
									this.open(pageToRedirect);
								}
							}
						});
					}
				} else {
					this.open(pageToRedirect);
				}
			}
		}

		private void open(string pageToRedirect){
			// A failure to open the link is ignored.
			new AndroidLinkHelper (this).open (pageToRedirect, new AppResultHandler {
				Fail = (System.Exception ex) => {
				}
			});
		}

        /// <summary>
        /// Detaches the two handlers attached in OnCreate before the base teardown runs.
        /// </summary>
        protected override void OnDestroy(){
            core.SyncDeviceSuccess -= OnSyncDeviceSuccess;
            core.SyncDeviceFail -= OnSyncDeviceFail;
            base.OnDestroy();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data){
            base.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
