/*
 * Shows one person's measurements of one kind (blood pressure, blood sugar or pulse) as a list for
 * a date range, and exports them to a PDF that can be mailed or opened. The kind, person id and
 * range come from the intent extras. The view model reloads on resume, on a range change, on a
 * kind change from the toolbar drop-down, and after StartActivityForResult with code 1. Its
 * DataUpdated event refills the adapter's list and rebuilds the column header on the UI thread.
 * ExportDataUpdated writes the PDF and then acts on the export menu item that was stored when it
 * was picked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using galratro.domain;
using galratro.application;

using static galratro.application.MeasureValueTableViewModel;

namespace galratro.droid
{
    [Activity(Label = "表格細節")]
    public class MeasureValueTableActivityBase : ActivityBase
    {
        /// <summary>
        /// Shared application core, used for localized text, user lookup and building the adapter
        /// and view models.
        /// </summary>
        private AppCore core;
        /// <summary>
        /// Owned by this activity: created and initialized in OnCreate, then released, disposed and
        /// set to null in OnDestroy.
        /// </summary>
        private MeasureValueTableViewModel model;

        /// <summary>
        /// Measurement kind shown. It is null when the "type" extra matches none of the three known
        /// names; then the title stays empty and setHeader adds no header.
        /// </summary>
        private Type type;
        private String hid;

        /// <summary>
        /// Built from the "begin" and "end" extras read as .NET ticks in local time. They are
        /// replaced when the date range layout changes and are also the range used for export.
        /// </summary>
        private DateTime begin, end;

        private SelectDateRangeLayout selectDateRangeLayout;
        private ListView lv;
        /// <summary>
        /// Wraps the values field itself, so updateView refills that list in place and notifies the
        /// adapter instead of creating a new one.
        /// </summary>
        private MeasureValueTableAdapter<MeasureValue> adapter;
        /// <summary>
        /// Header view currently attached to the list; setHeader replaces it on every data update.
        /// </summary>
        private View header;
        
        private Button btnExport;
        private Button toolbarTitleButton;
        private PopupWindow popupWindow;
        private View popup;

        /// <summary>
        /// System display density, used to turn the popup's 75-unit left shift into pixels.
        /// </summary>
        private float density;

        /// <summary>
        /// Id of the chosen export menu item. It is set before export data is requested and read by
        /// menuClick once that data arrives.
        /// </summary>
        private int menuItemId;

        private Button btnBG, btnBP, btnPulse, btnStep, btnBMI, btnBodyfat, btnTemperature;
        private ImageView imgBG, imgBP, imgPulse, imgStep, imgBMI, imgBodyfat, imgTemperature;

        /// <summary>
        /// Names of kinds with no measurements, filled in OnCreate. It disables those menu buttons
        /// and is passed back to the history activity.
        /// </summary>
        IList<String> noMeasureValueList = new List<String>();
        /// <summary>
        /// Backing list of the adapter, and also the lock object that serializes updateView calls.
        /// </summary>
        List<MeasureValue> values = new List<MeasureValue>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            core = ApplicationCore.instance;
            model = new MeasureValueTableViewModel(core);
            // The model is initialized and registered before the owner and event handlers are set
            // on it.
            model.initialize();
            registViewModel(model);

            type = getType(Intent.Extras.GetString("type"));
            hid = Intent.Extras.GetString("hid");

            long tbegin = Intent.Extras.GetLong("begin");
            begin = new DateTime(tbegin, DateTimeKind.Local);

            long tend = Intent.Extras.GetLong("end");
            end = new DateTime(tend, DateTimeKind.Local);

            // Owner must be set before initUI, because the adapter is constructed with
            // model.Owner.
            model.Owner = core.userWithHID(hid);
            // Both handlers may run off the UI thread, so each one routes its view work through
            // RunOnUiThread.
            model.ExportDataUpdated += exportDataUpdated;
            model.DataUpdated += dataUpdated;

            SetContentView(Resource.Layout.measure_value_table);

            // A short-lived status model is used only to fill noMeasureValueList and is disposed
            // right away. This must happen before initUI, since initPopupMenu reads the list to
            // enable or disable the kind buttons.
            var statusModel = new HealthOverviewStatusViewModel(core, hid);
            statusModel.updateMeasureList();

            noMeasureValueList = statusModel.NotMeasureValues;
            statusModel.Dispose();

            initUI();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs every time the activity comes to the foreground, so the first data load happens
            // here and not in OnCreate.
            model.reload(type, begin, end);
        }

        private void initUI()
        {
            initToolbar();
            initPopupMenu();
            selectDateRangeLayout = FindViewById<SelectDateRangeLayout>(Resource.Id.layout_select_date_range);
            selectDateRangeLayout.setDateStartAndEnd(begin, end);
            selectDateRangeLayout.DateStartOrEndChanged += onDateStartOrEndChanged;

            lv = FindViewById<ListView>(Resource.Id.measure_value_array_list);
            // The adapter gets the values list by reference; later updates mutate that list rather
            // than passing new data.
            adapter = new MeasureValueTableAdapter<MeasureValue>(this, values, core, model.Owner);
            lv.Adapter = adapter;
        }

        private void dataUpdated(object sender, EventArgs e)
        {
            // The model event can arrive on a worker thread, and list and header changes must run
            // on the UI thread.
            RunOnUiThread(() => { this.updateView(); });
        }

        private void setHeader()
        {
            // The previous header is detached and disposed before one is inflated for the current
            // kind, so switching kinds never stacks headers.
            lv.RemoveHeaderView(header);
            if (header != null)
            {
                header.Dispose();
                header = null;
            }

            if (type == typeof(BloodPressure))
            {
                setBpHeader();
            }

            if (type == typeof(BloodSugar))
            {
                setBgHeader();
            }

            if (type == typeof(Pulse))
            {
                setPulseHeader();
            }

            // A header is added only after one of the three type branches has inflated it. Other
            // types have no branch here and get no header.
            if (header != null)
            {
                lv.AddHeaderView(header);
            }
        }

        private void setBgHeader()
        {
            // Blood sugar columns are time, then each of three meals with its own before and after
            // column, then other period, HS and comment. The same "BEFORE" and "AFTER" texts are
            // reused for every meal.
            header = LayoutInflater.Inflate(Resource.Layout.measure_value_bg_header, null, false);
            var bGTimeTitle = header.FindViewById<TextView>(Resource.Id.MeasureTime);
            var bGBreakfastMealTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_BREAKFAST_MEAL);
            var bGBeforeTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_BEFORE);
            var bGAfterTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_AFTER);
            var bGLunchMealTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_LUNCH_MEAL);
            var bGLunchBeforeTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_LUNCH_BEFORE);
            var bGLunchAfterTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_LUNCH_AFTER);
            var bGDinnerMealTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_DINNER_MEAL);
            var bGDinnerBeforeTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_DINNER_BEFORE);
            var bGDinnerAfterTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_DINNER_AFTER);
            var bGOtherTime = header.FindViewById<TextView>(Resource.Id.bloodsugar_other_time);
            var bGHsTitle = header.FindViewById<TextView>(Resource.Id.bloodsugar_HS);
            var comment = header.FindViewById<TextView>(Resource.Id.bloodsugar_comment);
            bGTimeTitle.Text = core.lang("Time");
            bGBreakfastMealTitle.Text = core.lang("BREAKFAST_MEAL");
            bGBeforeTitle.Text = core.lang("BEFORE");
            bGAfterTitle.Text = core.lang("AFTER");
            bGHsTitle.Text = core.lang("HS");

            bGLunchMealTitle.Text = core.lang("LAUNCH_MEAL");
            bGLunchBeforeTitle.Text = core.lang("BEFORE");
            bGLunchAfterTitle.Text = core.lang("AFTER");
            bGDinnerMealTitle.Text = core.lang("DINNER_MEAL");
            bGDinnerBeforeTitle.Text = core.lang("BEFORE");
            bGDinnerAfterTitle.Text = core.lang("AFTER");

            bGOtherTime.Text = core.lang("OTHER_TIME_PERIOD");
            comment.Text = core.lang("COMMENT");
        }

        private void setBpHeader()
        {
            // Blood pressure columns: time, systolic, diastolic and comment.
            header = LayoutInflater.Inflate(Resource.Layout.measure_value_bp_4line_header, null, false);
            var bPTimeTitle = header.FindViewById<TextView>(Resource.Id.MeasureTime);
            var bPSysTitle = header.FindViewById<TextView>(Resource.Id.bloodpressure_sys);
            var bPDiaTitle = header.FindViewById<TextView>(Resource.Id.bloodpressure_dia);
            var comment = header.FindViewById<TextView>(Resource.Id.bloodpressure_comment);
            bPTimeTitle.Text = core.lang("Time");
            bPSysTitle.Text = core.lang("SysText");
            bPDiaTitle.Text = core.lang("DiaText");
            comment.Text = core.lang("COMMENT");
        }

        private void setPulseHeader()
        {
            // Pulse columns: time, pulse and comment.
            header = LayoutInflater.Inflate(Resource.Layout.measure_value_pulse_header, null, false);
            var pulseTimeTitle = header.FindViewById<TextView>(Resource.Id.MeasureTime);
            var pulseTitle = header.FindViewById<TextView>(Resource.Id.pulse_pulse);
            var comment = header.FindViewById<TextView>(Resource.Id.pulse_comment);
            pulseTimeTitle.Text = core.lang("Time");
            pulseTitle.Text = core.lang("PULSE");
            comment.Text = core.lang("COMMENT");
        }

        private void updateView()
        {
            lock (values)
            {
                // This is checked inside the lock so no refresh touches views after OnDestroy has
                // released the list view and adapter.
                if (IsDestroyed)
                {
                    return;
                }
                // The title is refreshed here because the kind can change through the popup menu
                // after initToolbar ran.
                toolbarTitleButton.Text = (type != null) ? model.GetTitle(type) : string.Empty;
                // The list is cleared and copied from model.values, so the adapter always shows
                // exactly the model's latest result.
                values.Clear();
                foreach (var value in model.values)
                {
                    values.Add(value);
                }

                adapter.NotifyDataSetChanged();

                // The header is rebuilt after the data, so it always matches the kind whose data
                // was just loaded.
                setHeader();
            }
        }

        protected override void OnDestroy()
        {
            // The model is released and disposed before the UI is torn down, so no further model
            // events arrive while views are being disposed.
            model.release();
            model.Dispose();
            model = null;
            releaseUI();
            base.OnDestroy();
        }

        private void onDateStartOrEndChanged(object sender, EventArgs e)
        {
            // Takes both dates from the layout and reloads the current kind for that range.
            begin = selectDateRangeLayout.DateStart;
            end = selectDateRangeLayout.DateEnd;
            model.reload(type, begin, end);
        }

        private void releaseUI()
        {
            if (selectDateRangeLayout != null)
            {
                // The handler is removed before disposal so the layout keeps no reference back to
                // this activity.
                selectDateRangeLayout.DateStartOrEndChanged -= onDateStartOrEndChanged;
                selectDateRangeLayout.Dispose();
                selectDateRangeLayout = null;
            }

            // The header is removed from the list view before the list view is disposed, which is
            // why this block comes before the one for lv.
            if (header != null)
            {
                lv.RemoveHeaderView(header);
                header.Dispose();
                header = null;
            }

            if (lv != null)
            {
                // The adapter is detached from the list view before either one is disposed.
                lv.Adapter = null;
                lv.Dispose();
                lv = null;
            }
            if (adapter != null)
            {
                adapter.Dispose();
                adapter = null;
            }
        }

        private void initToolbar()
        {
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            // The title button shows the current kind's title and toggles the kind popup.
            toolbarTitleButton = toolbar.FindViewById<Button>(Resource.Id.menu_overview_btn);

            toolbarTitleButton.Text = (type != null) ? model.GetTitle(type) : string.Empty;
            toolbarTitleButton.Click += showPopupWindow;

            // The export button opens the export menu with the email and open-PDF actions.
            btnExport = toolbar.FindViewById<Button>(Resource.Id.measure_value_export);
            btnExport.Text = core.lang("EXPORT");
            btnExport.Click += ToolbarTableButton_Click;

            SetSupportActionBar(toolbar);
            // The default action bar title is hidden because the title button takes its place.
            SupportActionBar.SetDisplayShowTitleEnabled(false);
        }

        private void initPopupMenu()
        {
            popup = LayoutInflater.Inflate(Resource.Layout.overview_menu, null);

            btnBG = popup.FindViewById<Button>(Resource.Id.overview_blood_glucose);
            btnBP = popup.FindViewById<Button>(Resource.Id.overview_blood_pressure);
            btnPulse = popup.FindViewById<Button>(Resource.Id.overview_pulse);

            btnStep = popup.FindViewById<Button>(Resource.Id.overview_step);
            btnBMI = popup.FindViewById<Button>(Resource.Id.overview_bmi);
            btnBodyfat = popup.FindViewById<Button>(Resource.Id.overview_bodyfat);
            btnTemperature = popup.FindViewById<Button>(Resource.Id.overview_temperature);

            imgBG = popup.FindViewById<ImageView>(Resource.Id.menu_image_blood_glucose);
            imgBP = popup.FindViewById<ImageView>(Resource.Id.menu_image_blood_pressure);
            imgPulse = popup.FindViewById<ImageView>(Resource.Id.menu_image_pulse);
            imgStep = popup.FindViewById<ImageView>(Resource.Id.menu_image_step);
            imgBMI = popup.FindViewById<ImageView>(Resource.Id.menu_image_bmi);
            imgBodyfat = popup.FindViewById<ImageView>(Resource.Id.menu_image_bodyfat);
            imgTemperature = popup.FindViewById<ImageView>(Resource.Id.menu_image_temperature);

            // The last argument is true when the kind is in the no-measure list, and then
            // setMenuButtonView disables that button.
            setMenuButtonView(btnBG, imgBG, typeof(BloodSugar), noMeasureValueList.Contains("BLOOD_SUGAR"));
            setMenuButtonView(btnBP, imgBP, typeof(BloodPressure), noMeasureValueList.Contains("BLOOD_PRESSURE"));
            setMenuButtonView(btnPulse, imgPulse, typeof(Pulse), noMeasureValueList.Contains("PULSE"));

            // Only the three table kinds are offered, so the other four buttons and their icons
            // are hidden.
            btnStep.Visibility = ViewStates.Gone;
            btnBMI.Visibility = ViewStates.Gone;
            btnBodyfat.Visibility = ViewStates.Gone;
            btnTemperature.Visibility = ViewStates.Gone;

            imgStep.Visibility = ViewStates.Gone;
            imgBMI.Visibility = ViewStates.Gone;
            imgBodyfat.Visibility = ViewStates.Gone;
            imgTemperature.Visibility = ViewStates.Gone;

            density = Android.Content.Res.Resources.System.DisplayMetrics.Density;

            // The value -2 is WRAP_CONTENT for both width and height. With focus, a transparent
            // background and outside touch enabled, a touch outside the popup dismisses it.
            popupWindow = new PopupWindow(popup, -2, -2)
            {
                Focusable = true
            };
            popupWindow.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
            popupWindow.OutsideTouchable = true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:

                    // Home opens the history activity for the current kind, passing the person id
                    // and the no-measure list. ReorderToFront brings an existing instance forward,
                    // and this activity then finishes.
                    var intent = new Intent(this, UIHelper.findHistoryActivity(type));
                    intent.PutExtra("hid", model.Owner.Hid);
                    intent.PutStringArrayListExtra("noMeasureValueList", noMeasureValueList);
                    intent.SetFlags(ActivityFlags.ReorderToFront);
                    StartActivity(intent);
                    Finish();

                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private Type getType(string valueType)
        {
            // A null or unknown name matches none of the checks and gives null. At most one check
            // can match, since the names differ.
            Type type = null;
            if (valueType == "BLOOD_PRESSURE")
            {
                type = typeof(BloodPressure);
            }

            if (valueType == "BLOOD_SUGAR")
            {
                type = typeof(BloodSugar);
            }

            if (valueType == "PULSE")
            {
                type = typeof(Pulse);
            }

            return type;
        }

        private void ToolbarTableButton_Click(object sender, EventArgs e)
        {
            showPopupMenu();
        }

        private void showPopupMenu()
        {
            // A new menu is built on each click, anchored to the export button. Its item titles
            // are replaced with localized text, and the openExcel item is labeled with the
            // OPEN_PDF text.
            var popupMenu = new PopupMenu(this, btnExport);
            popupMenu.MenuInflater.Inflate(Resource.Menu.exportExcel, popupMenu.Menu);
            var menu = popupMenu.Menu;
            menu.FindItem(Resource.Id.sendEmail).SetTitle(core.lang("SEND_EMAIL"));
            menu.FindItem(Resource.Id.openExcel).SetTitle(core.lang("OPEN_PDF"));

            popupMenu.MenuItemClick += (sender, e) =>
            {
                // The loading indicator stays up until exportDataUpdated hides it, on success or
                // failure.
                RunOnUiThread(() => { this.showLoading(); });
                menuItemId = e.Item.ItemId;
                // Export data is requested only for the date range. The result arrives later
                // through ExportDataUpdated, which reads the stored menuItemId.
                model.reloadExportData(begin, end);
            };

            popupMenu.Show();
        }

        private void exportDataUpdated(object sender, EventArgs e)
        {
            try
            {
                // The file goes to the app's external Documents folder under a fixed name, so each
                // export overwrites the previous file.
                var PDFFilePath = Path.Combine(BaseContext.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments).AbsolutePath, "MeasureValuePDF.pdf");

                // The report is built from the export values, range, owner and the activity's
                // display density.
                var generatePDF = new HealthReportGenerator(model.exportValues, begin, end, model.Owner, this.Resources.DisplayMetrics.Density);
                var message = generatePDF.generateReportPDF(PDFFilePath);
                // Loading is hidden once the PDF is written, before the share or view intent
                // starts.
                RunOnUiThread(() => { this.hideLoading(); });

                var file = new Java.IO.File(PDFFilePath);

                menuClick(file);
            }
            catch (Exception exp)
            {
                // Any failure in building the path or the PDF is shown to the user, and the
                // loading indicator is still hidden.
                showErrorMessage(exp.Message);
                RunOnUiThread(() => { this.hideLoading(); });
            }
        }

        private void menuClick(Java.IO.File file)
        {
            try
            {
                // Any id other than these two items does nothing.
                switch (menuItemId)
                {
                    case Resource.Id.sendEmail:
                        {
                            var uri = Android.Net.Uri.FromFile(file);
                            // The file is made readable by everyone, not only its owner, so the
                            // receiving app can read the attachment.
                            file.SetReadable(true, false);
                            var emailIntent = new Intent(Android.Content.Intent.ActionSend);
                            emailIntent.PutExtra(Android.Content.Intent.ExtraStream, uri);
                            emailIntent.PutExtra(Android.Content.Intent.ExtraSubject, core.lang("MY_PDF"));
                            emailIntent.SetType("plain/text");
                            // A chooser lets the user pick the app that sends the PDF.
                            StartActivity(Intent.CreateChooser(emailIntent, core.lang("SEND_EMAIL")));
                        }
                        break;
                    case Resource.Id.openExcel:
                        {
                            var pdfIntent = new Intent(Intent.ActionView);
                            pdfIntent.SetDataAndType(Android.Net.Uri.FromFile(file), "application/pdf");
                            // ClearTop is set on the view intent before it is wrapped in a
                            // chooser.
                            pdfIntent.SetFlags(ActivityFlags.ClearTop);
                            StartActivity(Intent.CreateChooser(pdfIntent, core.lang("OPEN_PDF")));
                        }
                        break;
                }
            }
            catch (ActivityNotFoundException e)
            {
                showErrorMessage(e.Message);
            }
        }

        public void showPopupWindow(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                // Each click on the title button toggles the popup open or closed.
                if (popupWindow.IsShowing)
                {
                    popupWindow.Dismiss();
                }
                else
                {
                    // With a density of 2.0, the x offset is -150 pixels, shifting the popup left
                    // of the title button; a y offset of 0 places it directly below.
                    popupWindow.ShowAsDropDown(sender as Button, (int)(-75 * density), 0);
                }
            });
        }

        private void setMenuButtonView(Button btn, ImageView img, Type t, bool hasData)
        {
            btn.Text = model.GetTitle(t);
            // The handler is removed before it is added, so repeated calls on every kind change
            // leave exactly one subscription.
            btn.Click -= onOverviewMenuItem;
            btn.Click += onOverviewMenuItem;

            btn.Enabled = !hasData;
            // The icon shows only next to the button for the current kind, marking which one is
            // selected.
            img.Visibility = (type == t) ? ViewStates.Visible : ViewStates.Gone;
        }

        private void onOverviewMenuItem(object sender, EventArgs e)
        {
            if (popupWindow.IsShowing)
            {
                popupWindow.Dismiss();
            }

            // A sender other than the three buttons leaves the type unchanged.
            if (sender == btnBG)
            {
                type = typeof(BloodSugar);
            }

            if (sender == btnBP)
            {
                type = typeof(BloodPressure);
            }

            if (sender == btnPulse)
            {
                type = typeof(Pulse);
            }

            // All three buttons are refreshed so the selection icon moves to the new kind.
            setMenuButtonView(btnBG, imgBG, typeof(BloodSugar), noMeasureValueList.Contains("BLOOD_SUGAR"));
            setMenuButtonView(btnBP, imgBP, typeof(BloodPressure), noMeasureValueList.Contains("BLOOD_PRESSURE"));
            setMenuButtonView(btnPulse, imgPulse, typeof(Pulse), noMeasureValueList.Contains("PULSE"));

            // The title and header follow once DataUpdated fires for this reload.
            model.reload(type, begin, end);
        }

        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            base.StartActivityForResult(intent, requestCode);

            // For request code 1, the table reloads as soon as the base call returns. Other codes
            // only start the activity.
            if(requestCode == 1)
            {
                model.reload(type, begin, end);
            }
        }
    }
}
