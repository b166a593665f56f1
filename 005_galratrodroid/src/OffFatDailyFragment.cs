/*
 * Shows one day of readings in a list and a meter, and lets the user page between days by buttons
 * or horizontal swipes. The history view model comes from the host activity and drives everything:
 * navigation calls ask it for another period, and its DataUpdated event refills the shared values
 * list and redraws. Readings are added through dialogs: either a manual weight-and-height form
 * with scroll pickers, or, when an external companion app and a matching connected device are both
 * present, a transfer activity. Returning from that activity delays the next reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Graphics;
using galratro.domain;
using galratro.application;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Preferences;

namespace galratro.droid
{
    public class OffFatDailyFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Supplied by the host activity in OnAttach. Every navigation, reload and save goes
        /// through it.
        /// </summary>
        private OffFatHistoryViewModel model;
        private MeasureValueListAdapter<OffFat> adapter;
        private AppCore core;
        private GestureDetector gestureDetector;
        private View view;
        private View footer;
        private ImageButton btnAfter;
        private ImageButton btnBefore;
        private TextView txtDuration;
        private TextView txtEmpty;
        private TextView txtTimeTitle;
        private TextView txtValueTitle;
        private RelativeLayout rlEmpty;
        private ListView lvValues;
        private OffFatMeterView offFatMeterView;
        /// <summary>
        /// The same list instance is handed to the adapter in OnCreateView, so clearing or filling
        /// it here changes what the list view shows.
        /// </summary>
        private List<OffFat> values;
        /// <summary>
        /// Parsed from the user profile in OnResume (0 when missing or unparsable) and overwritten
        /// after a successful save. The picker dialogs open at these values.
        /// </summary>
        private double defaultWeight;
        private double defaultHeight;
        /// <summary>
        /// Blocks a second save while one is in flight. It is reset by both the success and the
        /// failure callback.
        /// </summary>
        private bool isAdding;
        /// <summary>
        /// Set by any activity result and consumed by the next OnResume.
        /// </summary>
        private bool isFromOmron;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // If the host does not provide the view model, model stays null, and OnCreateView then
            // fails when it subscribes to DataUpdated.
            if (context is IHistoryViewModelProvider)
            {
                model = (context as IHistoryViewModelProvider).model as OffFatHistoryViewModel;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Writes a static field on the generic activity type, so every user of that closed
            // generic type sees this device id.
            MeasureValueHistoryActivity<BloodPressure>.deviceId = DeviceIdentifier.OMRON_HEALTHCARE.ToString();
            core = ApplicationCore.instance;
            view = inflater.Inflate(Resource.Layout.fragment_off_fat_daily, container, false);
            btnAfter = view.FindViewById<ImageButton>(Resource.Id.btn_after);
            btnBefore = view.FindViewById<ImageButton>(Resource.Id.btn_before);
            txtDuration = view.FindViewById<TextView>(Resource.Id.txt_duration);
            txtEmpty = view.FindViewById<TextView>(Resource.Id.txt_empty);
            rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rl_empty);
            lvValues = view.FindViewById<ListView>(Resource.Id.lv_values);
            txtTimeTitle = view.FindViewById<TextView>(Resource.Id.txt_time_tilte);
            txtValueTitle = view.FindViewById<TextView>(Resource.Id.txt_value_tilte);
            offFatMeterView = view.FindViewById<OffFatMeterView>(Resource.Id.offFatMeterView);

            view.SetOnTouchListener(this);
            gestureDetector = new GestureDetector(this);

            btnAfter.Click += delegate
            {
                if (model != null)
                {
                    model.next();
                }
            };
            btnBefore.Click += delegate
            {
                if (model != null)
                {
                    model.previous();
                }
            };

            // The assignment inside the argument list creates the field's list and passes that
            // same instance to the adapter.
            adapter = new MeasureValueListAdapter<OffFat>(
                Activity,
                values = new List<OffFat>(),
                Resource.Layout.row_off_fat,
                OnItemViewBinding
            );
            lvValues.Adapter = adapter;
            // Subscribe before setting DurationType so updates raised by that change reach this
            // fragment. The handler is removed again in OnDestroyView.
            model.DataUpdated += OnDataUpdated;
            model.DurationType = Duration.Day;
            // The list is still empty here, so the first paint shows the empty-state panel until
            // the model reports data.
            updateView();

            return view;
        }

        /// <summary>
        /// GetPackageInfo throws when the package is not installed. Any exception in the lookup is
        /// treated as "not installed".
        /// </summary>
        private bool IsOmronConnectInstalled() {
            string packageName = "jp.co.omron.healthcare.omron_connect";
            bool app_installed;
            try {
                PackageInfo info = this.Context.PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Activities);
                app_installed = true;
            }
            catch { 
            app_installed = false;
            }
            return app_installed;
        }

        /// <summary>
        /// Every result sets the flag, whatever the request code or result code.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            isFromOmron = true;
        }


        public override void OnResume()
        {
            base.OnResume();
            double testValue = 0;
            // TryParse only decides whether to convert. A profile entry that does not parse falls
            // back to 0.
            defaultWeight = double.TryParse(core.CurrentUser.Profile["weight"], out testValue) ? Convert.ToDouble(core.CurrentUser.Profile["weight"]) : 0;
            defaultHeight = double.TryParse(core.CurrentUser.Profile["height"], out testValue) ? Convert.ToDouble(core.CurrentUser.Profile["height"]) : 0;

            // After the transfer activity returns, the reload waits 1000 ms, otherwise 0 ms. The
            // continuation runs off the UI thread, which is why OnDataUpdated marshals its work
            // back with RunOnUiThread.
            Task.Delay(isFromOmron ? 1000 : 0).ContinueWith((e) =>
            {
                model.today();
                isFromOmron = false;
            });
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Each reference is disposed and nulled so late callbacks find null and bail out in
            // OnDataUpdated.
            if (lvValues != null)
            {
                lvValues.RemoveFooterView(footer);
                lvValues.Adapter = null;
                lvValues.Dispose();
                lvValues = null;
            }
            if (adapter != null)
            {
                adapter.Dispose();
                adapter = null;
            }
            if (btnAfter != null)
            {
                btnAfter.Dispose();
                btnAfter = null;
            }
            if (btnBefore != null)
            {
                btnBefore.Dispose();
                btnBefore = null;
            }
            if (txtDuration != null)
            {
                txtDuration.Dispose();
                txtDuration = null;
            }
            if (txtDuration != null)
            {
                txtDuration.Dispose();
                txtDuration = null;
            }
            if (view != null)
            {
                view.Dispose();
                view = null;
            }
            if (footer != null)
            {
                footer.Dispose();
                footer = null;
            }

            core = null;
            // The view model belongs to the activity and outlives this view, so the handler must
            // be detached or it would keep firing against a destroyed view.
            model.DataUpdated -= OnDataUpdated;
        }

        private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            // Model events may arrive on a background thread. The list and views are only touched
            // inside RunOnUiThread.
            Activity.RunOnUiThread(() =>
            {
                // The fragment may already be detached or its view destroyed by the time this
                // runs.
                if (Activity == null || view == null || adapter == null)
                {
                    return;
                }
                // The list is always cleared, but only a "reload" update refills it. A "clear"
                // update shows the empty state, then asks the model to reload, so the list is
                // repopulated by a later event.
                values.Clear();
                if (e.UpdateType == "reload")
                {
                    values.AddRange(model.values);
                }
                adapter.NotifyDataSetChanged();
                updateView();
                if (e.UpdateType == "clear")
                {
                    model.reload();
                }
            });
        }

        private void OnItemViewBinding(View itemView, object itemValue, int position)
        {
            // Even positions get white and odd positions get the alternate colour, so row 0 is
            // white, row 1 alternate, row 2 white.
            Color backgroundColor = position % 2 == 0 || position == 0 ? Color.White : Color.ParseColor("#f9f9f9");
            // A normal reading uses a fixed text colour. Any other condition takes the colour
            // string that core.color returns for that reading.
            Color offFatColor = Color.ParseColor(core.check(values[position]) == OffFatCondition.Normal ? "#333333" : core.color(values[position]));
            itemView.SetBackgroundColor(backgroundColor);
            OffFat value = values[position];
            itemView.FindViewById<TextView>(Resource.Id.txt_value_time).Text = AppCore.format(value.local_date_time, "yyyy/MM/dd HH:mm");
            TextView txtValue = itemView.FindViewById<TextView>(Resource.Id.txt_value);
            txtValue.Text = AppCore.format(value.offFat, "0.#") + "";
            txtValue.SetTextColor(offFatColor);
        }

        /// <summary>
        /// Maps each BMI condition to a drawable resource. Any condition not listed falls to the
        /// default drawable.
        /// </summary>
        private int getIcon(BMICondition condition)
        {
            switch (condition)
            {
                case BMICondition.Slim:
                    return Resource.Drawable.ic_margin_bmr_overweight;
                case BMICondition.OverWeight:
                    return Resource.Drawable.ic_margin_bmr_little;
                case BMICondition.Fat:
                    return Resource.Drawable.ic_margin_bmr_fat;
                default:
                    return Resource.Drawable.ic_margin_bmr_normal;
            }
        }
        private void updateView()
        {
            // Shows the first value in the list, or null when the list is empty.
            offFatMeterView.Value = values.FirstOrDefault();
            offFatMeterView.Invalidate();

            txtDuration.Text = model.Duration;
            // The empty-state panel is visible only when no readings are loaded.
            rlEmpty.Visibility = values.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
            txtTimeTitle.Text = core.lang("Time");
            txtValueTitle.Text = core.lang("OFF_FAT");
        }

        /// <summary>
        /// Builds the explanation dialog: localized labels plus fixed threshold strings for each
        /// status band. The dialog is shown only if the activity is not finishing.
        /// </summary>
        private void onFooterClick(object sender, EventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                Dialog alertDialog = popDialog(Resource.Layout.dialog_why_this_standard);

                TextView txtTitle = alertDialog.FindViewById<TextView>(Resource.Id.txt_title);
                TextView txtMessage = alertDialog.FindViewById<TextView>(Resource.Id.txt_message);
                TextView txtValueTilte = alertDialog.FindViewById<TextView>(Resource.Id.txt_value_tilte);
                TextView txtSlimValue = alertDialog.FindViewById<TextView>(Resource.Id.txt_slim_value);
                TextView txtSlimMax = alertDialog.FindViewById<TextView>(Resource.Id.txt_slim_max_value);
                TextView txtNormalValue = alertDialog.FindViewById<TextView>(Resource.Id.txt_normal_value);
                TextView txtNormalMin = alertDialog.FindViewById<TextView>(Resource.Id.txt_normal_min_value);
                TextView txtOveweightValue = alertDialog.FindViewById<TextView>(Resource.Id.txt_overweight_value);
                TextView txtFatValue = alertDialog.FindViewById<TextView>(Resource.Id.txt_fat_value);
                TextView txtNormalMax = alertDialog.FindViewById<TextView>(Resource.Id.txt_normal_max_value);
                TextView txtOvweightMin = alertDialog.FindViewById<TextView>(Resource.Id.txt_overweight_min_value);
                TextView txtOverweightMax = alertDialog.FindViewById<TextView>(Resource.Id.txt_overweight_max_value);
                TextView txtFatMax = alertDialog.FindViewById<TextView>(Resource.Id.txt_fat_max_value);

                Button btnOK = alertDialog.FindViewById<Button>(Resource.Id.btn_ok);

                txtTitle.Text = core.lang("WHY_IS_THIS_STANDARD");
                txtMessage.Text = core.lang("MSG_BMI_WHY_IS_THIS_STANDARD");
                txtValueTilte.Text = core.lang("BMI_VALUE");
                txtSlimValue.Text = core.lang("BMI_STATUS_SLIM");
                txtNormalValue.Text = core.lang("BMI_STATUS_NORMAL");
                txtOveweightValue.Text = core.lang("BMI_STATUS_OVER_WEIGHT");
                txtFatValue.Text = core.lang("BMI_STATUS_FAT");
                txtSlimMax.Text = "<18.5";
                txtNormalMin.Text = "18.5";
                txtNormalMax.Text = "23.9";
                txtOvweightMin.Text = "24";
                txtOverweightMax.Text = "30";
                txtFatMax.Text = ">30";
                btnOK.Text = core.lang("I_GOT_IT");
                btnOK.Click += (s, a) =>
                {
                    alertDialog.Dismiss();
                };

                if (!Activity.IsFinishing)
                {
                    alertDialog.Show();
                }
            });
        }

        private void onBtnAddHWClick(object sender, EventArgs e)
        {
            // A manual entry form is used unless both the external app is installed and a
            // connected device carries the matching identifier.
            Device omronDevice = core.ConnectedDevices.Where(x => x.id.Equals(DeviceIdentifier.OMRON_HEALTHCARE)).FirstOrDefault();
            // has not Omron Connect app
            if(!IsOmronConnectInstalled() || omronDevice == null) {
                popAddDialog();
                return;
            }

            Dialog alertDialog = popDialog(Resource.Layout.dialog_add_measure_mode);
            alertDialog.FindViewById<Button>(Resource.Id.btn_manual).Click += (s, a) =>
            {
                alertDialog.Dismiss();
                popAddDialog();
            };
            alertDialog.FindViewById<Button>(Resource.Id.btn_omron).Click += (s, a) =>
            {
                alertDialog.Dismiss();
                // Started for a result with request code 0, so OnActivityResult later sets the
                // flag that delays the next reload.
                Intent intent = new Intent();
                intent.SetClass(Context, typeof(OmronTransferActivity));
                intent.PutExtra("hasNotStartTarnsfer", true);
                intent.PutExtra("omronDeviceIdentifier", DeviceIdentifier.OMRON_HEALTHCARE.ToString());
                StartActivityForResult(intent, 0);
            };
            alertDialog.FindViewById<Button>(Resource.Id.btn_cancel).Click += (s, a) =>
            {
                alertDialog.Dismiss();
            };

            if (!Activity.IsFinishing)
            {
                alertDialog.Show();
            }
        }

        /// <summary>
        /// Creates a dialog from the given layout with a transparent window background, so the
        /// layout's own shape is what shows. Callers find views, attach handlers and call Show
        /// themselves.
        /// </summary>
        private Dialog popDialog(int layout)
        {
            Dialog alertDialog = new Dialog(Activity);
            alertDialog.RequestWindowFeature(1);
            alertDialog.SetContentView(layout);
            alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));

            return alertDialog;
        }

        private void popAddDialog()
        {
            // The custom numeric format gives one decimal place. For example, a profile weight of
            // 72 is shown as "72.0".
            const String DEFAULT_VALUE = "0.0";

            Dialog addDialog = popDialog(Resource.Layout.dialog_add_height_weight);

            TextView txtDialogTitle = addDialog.FindViewById<TextView>(Resource.Id.txt_title);
            TextView txtWeight = addDialog.FindViewById<TextView>(Resource.Id.txt_weight);
            TextView txtHeight = addDialog.FindViewById<TextView>(Resource.Id.txt_height);
            Button btnCancel = addDialog.FindViewById<Button>(Resource.Id.btn_cancel);
            Button btnOK = addDialog.FindViewById<Button>(Resource.Id.btn_ok);

            TextView txtCentimeter = addDialog.FindViewById<TextView>(Resource.Id.textView7);
            TextView txtKilograms = addDialog.FindViewById<TextView>(Resource.Id.textView4);

            txtDialogTitle.Text = core.lang("ADD_WEIGHT_AND_HEIGHT");

            txtWeight.Hint = core.lang("WEIGHT");
            double profileWeight;
            txtWeight.Text = double.TryParse(core.CurrentUser.Profile["weight"], out profileWeight) ? profileWeight.ToString(DEFAULT_VALUE) : string.Empty;
            txtWeight.TextChanged += (ss, ee) => {
                // OK stays disabled while either field is empty.
                btnOK.Enabled = string.IsNullOrEmpty(txtHeight.Text) || string.IsNullOrEmpty(txtWeight.Text) ? false : true;
            };
            txtKilograms.Visibility = txtCentimeter.Visibility = ViewStates.Gone;

            // These three lists are shared by the weight and height click handlers. Each click
            // clears and refills them before opening the picker, so the two fields never mix
            // state.
            List<Dictionary<string, string>> lstResource = new List<Dictionary<string, string>>(); //多個picker 標題資料
            List<int> lstPickerIndex = new List<int>(); //多個picker 資料位置（取得目前picker位置用）
            List<TextView> lstTxtTarget = new List<TextView>(); // 多個picker在view中的位置
            txtWeight.Click += (ss, ee) =>
            {
                // Splits the default weight into whole and tenth parts. For 72.46:
                // Math.Round(724.6) = 725, so 725 / 10 = 72 and 725 % 10 = 5. The picker indices
                // become 72 - 25 = 47 and 5.
                var _integerValue = (int)Math.Round(defaultWeight * 10) / 10;
                var _decimalValue = (int)Math.Round(defaultWeight * 10) % 10;
                lstResource.Clear();
                // The whole-number column lists 25 to 350, so index 0 is 25. That is why 25 is
                // subtracted above.
                lstResource.Add(getNumberDictionary(string.Empty, 25, 350));
                lstResource.Add(getNumberDictionary(".{0}", 0, 9));
                lstPickerIndex.Clear();
                lstPickerIndex.Add(_integerValue - 25);
                lstPickerIndex.Add(_decimalValue);

                lstTxtTarget.Clear();
                lstTxtTarget.Add(txtWeight);

                showPickerDialog(lstResource, ApplicationCore.instance.lang("SET_WEIGHT"), lstTxtTarget, lstPickerIndex);
            };
            txtHeight.TextChanged += (ss, ee) =>
            {
                // Only the height field's handler toggles the unit labels, and it sets both from
                // the current texts.
                txtKilograms.Visibility = string.IsNullOrEmpty(txtWeight.Text) ? ViewStates.Gone : ViewStates.Visible;
                txtCentimeter.Visibility = string.IsNullOrEmpty(txtHeight.Text) ? ViewStates.Gone : ViewStates.Visible;
                btnOK.Enabled = string.IsNullOrEmpty(txtHeight.Text) || string.IsNullOrEmpty(txtWeight.Text) ? false : true;
            };
            txtHeight.Click += (ss, ee) =>
            {
                // Same split as for weight, with the height column starting at 80. For 170.0:
                // Math.Round(1700) = 1700, so the whole part is 170 (index 90) and the tenth is 0.
                var _integerValue = (int)Math.Round(defaultHeight * 10) / 10;
                var _decimalValue = (int)Math.Round(defaultHeight * 10) % 10;

                lstResource.Clear();
                lstResource.Add(getNumberDictionary(string.Empty, 80, 220));
                lstResource.Add(getNumberDictionary(".{0}", 0, 9));
                lstPickerIndex.Clear();
                lstPickerIndex.Add(_integerValue - 80);
                lstPickerIndex.Add(_decimalValue);

                lstTxtTarget.Clear();
                lstTxtTarget.Add(txtHeight);

                showPickerDialog(lstResource, ApplicationCore.instance.lang("SET_HEIGHT"), lstTxtTarget, lstPickerIndex);
            };

            txtHeight.Hint = ApplicationCore.instance.lang("PleaseFillHeight");
            double profileHeight;
            txtHeight.Text = double.TryParse(core.CurrentUser.Profile["height"], out profileHeight) ? profileHeight.ToString(DEFAULT_VALUE) : string.Empty;

            txtKilograms.Text = ApplicationCore.instance.lang("Kilogram");
            txtCentimeter.Text = ApplicationCore.instance.lang("Centimeter");

            btnCancel.Text = core.lang("CANCEL");
            btnCancel.Click += (obj, args) =>
            {
                addDialog.Dismiss();
            };

            btnOK.Text = core.lang("ADD");
            btnOK.Click += (obj, args) =>
            {
                if (isAdding)
                {
                    return;
                }
                isAdding = true;
                // The fields hold picker output such as "72.5", and OK is only enabled when both
                // fields are non-empty.
                double height = Convert.ToDouble(txtHeight.Text);
                double weight = Convert.ToDouble(txtWeight.Text);
                model.setHeightAndWeight(height, weight,
                    new AppResultHandler
                    {
                        Success = result =>
                        {
                            // On success the dialog closes, the model jumps back to today and
                            // reloads, and the just-saved values become the new picker defaults.
                            Activity.RunOnUiThread(() =>
                            {
                                if (addDialog.IsShowing)
                                {
                                    addDialog.Dismiss();
                                }
                                model.Date = DateTime.Today;
                                model.today();
                                model.reload();
                                updateView();
                                defaultHeight = height;
                                defaultWeight = weight;
                                isAdding = false;
                            });
                        },
                        Fail = ex =>
                        {
                            // Only the in-flight flag is reset on failure. The dialog stays open
                            // with the entered values.
                            isAdding = false;
                        }
                    }
                );
            };
            if (!Activity.IsFinishing)
            {
                addDialog.Show();
            }
        }

        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Flings starting within 125 px of the top are ignored. A leftward move of more than 100
        /// px goes to the next period, a rightward move of more than 100 px to the previous one.
        /// The method always returns false.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (e1.GetY() < 125f)
            {
                return false;
            }
            if (e1.GetX() - e2.GetX() > 100f)
            {
                if (model == null)
                {
                    return false;
                }
                model.next();
            }
            else
            {
                if (e1.GetX() - e2.GetX() >= -100f)
                {
                    return false;
                }
                if (model == null)
                {
                    return false;
                }
                model.previous();
            }
            return false;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // The detector only gets events because this listener returns true, which claims the
            // whole gesture for the view.
            gestureDetector.OnTouchEvent(e);
            return true;
        }

        /// <summary>
        /// Bottom-anchored, full-width picker dialog with one or two columns. lstResource supplies
        /// the column labels and intIndex the starting and current indices. Results are written
        /// into the TextViews in lstTarget.
        /// </summary>
        public void showPickerDialog(List<Dictionary<string, string>> lstResource, string title, List<TextView> lstTarget, List<int> intIndex)
        {
            // With no columns or no starting index there is nothing to show.
            if (lstResource.Count == 0 || intIndex.Count == 0)
            {
                return;
            }

            // The second column is shown and read only when exactly two label sets are given.
            var isUseDoublePicker = lstResource.Count == 2;
            AlertDialog dialog = new AlertDialog.Builder(this.Activity.Window.Context, Resource.Style.NoAutoShow).Create();
            var dialogWindow = dialog.Window.Attributes;
            dialogWindow.Gravity = GravityFlags.Bottom;
            dialogWindow.Width = ViewGroup.LayoutParams.MatchParent;
            dialogWindow.Height = ViewGroup.LayoutParams.WrapContent;
            dialogWindow.X = 0;
            dialogWindow.Y = 50;

            var view = Activity.LayoutInflater.Inflate(Resource.Layout.dialog_number_picker, null, false);
            TextView title_text = view.FindViewById<TextView>(Resource.Id.txt_title);
            NumberPicker numberPicker = view.FindViewById<NumberPicker>(Resource.Id.language_menu_picker);
            NumberPicker numberPickerFloat = view.FindViewById<NumberPicker>(Resource.Id.language_menu_picker_float);
            title_text.Text = title;

            //第一個picker
            numberPicker.MinValue = 0;
            // Indices run from 0 to count - 1 and the labels supply the displayed text. A starting
            // index outside that range is passed straight to NumberPicker.
            numberPicker.MaxValue = lstResource[0].Count - 1;
            numberPicker.Value = intIndex[0];
            numberPicker.SetDisplayedValues(lstResource[0].Values.ToArray());

            NumberPicker[] picker = { numberPicker, numberPickerFloat };
            // Both columns write to the target on every change, so the field updates while
            // scrolling. Cancel closes the dialog without restoring the earlier text.
            numberPicker.ValueChanged += (sender, e) => {
                setPickerTargetValue(isUseDoublePicker, lstTarget, lstResource, picker, intIndex);
            };
            numberPickerFloat.ValueChanged += (sender, e) => {
                setPickerTargetValue(isUseDoublePicker, lstTarget, lstResource, picker, intIndex);
            };

            //第二個picker
            if (isUseDoublePicker)
            {
                numberPickerFloat.Visibility = ViewStates.Visible;
                numberPickerFloat.MinValue = 0;
                numberPickerFloat.MaxValue = lstResource[1].Count - 1;
                numberPickerFloat.Value = intIndex[1];
                numberPickerFloat.SetDisplayedValues(lstResource[1].Values.ToArray());
            }
            Button btnOk = (view.FindViewById<Button>(Resource.Id.btn_ok));
            Button btnCancel = (view.FindViewById<Button>(Resource.Id.btn_cancel));

            btnOk.Text = ApplicationCore.instance.lang("OK");
            btnOk.Click += (b, d) =>
            {
                setPickerTargetValue(isUseDoublePicker, lstTarget, lstResource, picker, intIndex);
                dialog.Cancel();
            };

            btnCancel.Text = ApplicationCore.instance.lang("CANCEL");
            btnCancel.Click += (b, d) =>
            {
                dialog.Cancel();
            };
            dialog.SetView(view);
            if (!Activity.IsFinishing)
            {
                dialog.Show();
            }
        }

        /// <summary>
        /// Builds labels for every integer from min to max inclusive, with each label used as both
        /// key and value. For ".{0}" with 0 to 9 the labels are ".0" through ".9". An empty format
        /// means the plain number.
        /// </summary>
        public Dictionary<string, string> getNumberDictionary(string format, int min, int max)
        {
            // An inverted range yields an empty dictionary, which showPickerDialog then refuses to
            // open.
            if (min > max)
            {
                return new Dictionary<String, String>();
            }
            Dictionary<String, String> rst = new Dictionary<String, String>();
            format = String.IsNullOrEmpty(format) ? "{0}" : format;
            for (int number = min; number <= max; number++)
            {
                rst.Add(String.Format(format, number.ToString()), String.Format(format, number.ToString()));
            }
            return rst;
        }

        /// <summary>
        /// Reads each picker's index back through the same Values array its labels came from, so
        /// the index and the text line up.
        /// </summary>
        private void setPickerTargetValue(bool isUseDoublePicker, List<TextView> lstTarget, List<Dictionary<string, string>> lstResource, NumberPicker[] picker, List<int> intIndex)
        {
            //第一個picker
            lstTarget[0].Text = lstResource[0].Values.ToArray()[picker[0].Value];
            // intIndex is written back so the caller's list reflects the last chosen position.
            intIndex[0] = picker[0].Value;

            //第二個picker
            if (isUseDoublePicker)
            {
                // With two targets each column fills its own field. With one target the second
                // column's label is appended. For example, "72" followed by ".5" gives "72.5".
                if (lstTarget.Count == 2)
                {
                    lstTarget[1].Text = lstResource[1].Values.ToArray()[picker[1].Value];
                }
                else
                {
                    lstTarget[0].Text += lstResource[1].Values.ToArray()[picker[1].Value];
                }
                intIndex[1] = picker[1].Value;
            }
        }
    }
}
