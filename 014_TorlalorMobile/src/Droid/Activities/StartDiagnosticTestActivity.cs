/*
 * Shows one diagnostic test (its VIN, info and description) with a list of the preconditions that
 * must hold before it can start, and a button bound to the view model's start command. The test
 * arrives as an intent parameter in OnCreate, and the precondition list is filled by
 * GetPreconditionAdapter. The lifecycle methods forward appear and disappear commands to the
 * shared view model. The paused flag makes sure ViewWillAppear runs once on each return, from
 * OnStart after a stop or from OnResume after a pause only. While the activity is in front,
 * ValueChanged events redraw only the affected row in place.
 */
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Support.V7.View.Menu;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Droid.Model;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Helpers;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "StartDiagnosticTestActivity"
        , ScreenOrientation = ScreenOrientation.Portrait)]
    class StartDiagnosticTestActivity : TorlalorActivity
    {
        public override TorlalorViewModel BaseViewModel
        {
            get { return ViewModel; }
        }

        private StartDiagnosticTestViewModel ViewModel
        {
            get { return App.ViewModelLocator.StartDiagnosticTestViewModel; }
        }

        /// <summary>
        /// True from OnPause until the next OnResume or OnStop, so it marks a pause that was not
        /// followed by a stop.
        /// </summary>
        private bool paused;

        #region Controls
        private TorlalorButton BtnStartTest
        {
            get { return FindViewById<TorlalorButton>(Resource.Id.btnStartTest); }
        }

        private ListView LvPreconditionResults
        {
            get { return FindViewById<ListView>(Resource.Id.lvPreconditionResults); }
        }
        #endregion

        /// <summary>
        /// SetOptionalIconsVisible is reached only when the menu is the support MenuBuilder, so
        /// icons can show next to overflow items; returning true lets the menu be displayed.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.options_menu, menu);
            if (menu is MenuBuilder)
            {
                MenuBuilder menuBuilder = (MenuBuilder)menu;
                menuBuilder.SetOptionalIconsVisible(true);
            }
            return true;
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Test must be assigned before the layout is filled, because Info and Description are
            // read from it a few lines below.
            ViewModel.Test = Intent.GetAndRemoveParameter<DiagnosticTest>();

            SetContentView(Resource.Layout.start_diagnostic_test);

            FindViewById<ImageView>(Resource.Id.imgLogo).SetImageResource(Resource.Drawable.Torlalor_Current_Logo_2019);
            FindViewById<TextView>(Resource.Id.txtVin).Text = ViewModel.Vin;

            // Although it is named footer, this view holds the preconditions title and is added as
            // the list's header. It is added here, before OnStart assigns the adapter, and passing
            // false makes it non-selectable.
            var footer = LayoutInflater.Inflate(Resource.Layout.diagnostic_test_footer, null);
            var txtPreconditionTitle = footer.FindViewById<TextView>(Resource.Id.txtPreconditionTitle);
            txtPreconditionTitle.Text = GetString(Resource.String.common_PreConditionsTitle);
            FindViewById<TextView>(Resource.Id.txtTest).Text = ViewModel.Test.Info;
            FindViewById<TextView>(Resource.Id.txtDescription).Text = ViewModel.Test.Description;

            LvPreconditionResults.AddHeaderView(footer, null, false);

            BtnStartTest.Text = ViewModel.Title;
            BtnStartTest.SetCommand(nameof(BtnStartTest.Click), ViewModel.StartTestCommand);
        }

        protected override void OnPause()
        {
            base.OnPause();
            ViewModel.ViewWillDisappearCommand.Execute(null);
            paused = true;
            ViewModel.ValueChanged -= Vm_ValueChanged;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // ViewWillDisappear in OnPause released the view model's preconditions; after a pause
            // without a stop they are subscribed again here (OnStart does it after a stop).
            if (paused)
            {
                paused = false;
                ViewModel.ViewWillAppearCommand.Execute(null);
            }
            ViewModel.ViewDidAppearCommand.Execute(null);
            // Re-attach after a pause; removing first keeps a single handler when OnStart has
            // already attached it.
            ViewModel.ValueChanged -= Vm_ValueChanged;
            ViewModel.ValueChanged += Vm_ValueChanged;
        }

        protected override void OnStart()
        {
            base.OnStart();
            ViewModel.ViewWillAppearCommand.Execute(null);

            LvPreconditionResults.Adapter = ViewModel.Preconditions.GetAdapter<ConditionalValue>(GetPreconditionAdapter);
            // OnResume removes this handler and adds it again, so the handler stays attached only
            // once.
            ViewModel.ValueChanged += Vm_ValueChanged;
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Cleared because OnStart will run ViewWillAppear on the next start, and OnResume must
            // not run it a second time.
            paused = false;
            ViewModel.ViewDidDisappearCommand.Execute(null);
        }

        private void Vm_ValueChanged(object sender, ConditionalValue e)
        {
            // The adapter positions count the header, so the data index is shifted by
            // HeaderViewsCount. For example, data index 2 with one header gives position 3, and if
            // FirstVisiblePosition is 1 the row is child 2.
            int index = ViewModel.Preconditions.IndexOf(e) + LvPreconditionResults.HeaderViewsCount;

                int first = LvPreconditionResults.FirstVisiblePosition;
                int last = LvPreconditionResults.LastVisiblePosition;
                // Rows outside the visible range have no child view. They are bound fresh by the
                // adapter when they scroll into view.
                if (index >= first && index <= last)
                {
                    var v = LvPreconditionResults.GetChildAt((index - first));
                    if (v != null)
                    {
                        // Passing the existing row as convertView makes the adapter rebind that
                        // view in place, without reloading the whole list.
                        LvPreconditionResults.Adapter.GetView(index, v, LvPreconditionResults);
                    }
                }
        }

        /// <summary>
        /// Binds one precondition row, showing "LongDescription - symbol trigger" and the current
        /// value colored by Satisfied. For example, with units "V", trigger 12 and current 11.5, a
        /// Minimum condition reads "... - &gt; 12 V" with "11.5 V" in red when it is not satisfied.
        /// </summary>
        private View GetPreconditionAdapter(int position, ConditionalValue precondition, View convertView)
        {
            /*  A View is recycled when it is no longer needed and may be used to display other data set
             *  so we need to recreate it if it is null else we will set the corrent value to it*/
            if (convertView == null)
            {
                convertView = LayoutInflater.Inflate(Resource.Layout.precondition_adapter_view, null);
            }

            // A TriggerType outside the four cases leaves this null, and the interpolation then
            // prints nothing in its place.
            string triggerTypeSymbol = null;

            switch (precondition.TriggerType)
            {
                case TriggerType.Equal:
                    triggerTypeSymbol = "=";
                    break;

                case TriggerType.Maximum:
                    triggerTypeSymbol = "<";
                    break;

                case TriggerType.Minimum:
                    triggerTypeSymbol = ">";
                    break;

                case TriggerType.NotEqual:
                    triggerTypeSymbol = "≠";
                    break;
            }

            string currentValue = precondition.CurrentValue;
            string triggerValue = precondition.TriggerValue;

            if (!string.IsNullOrEmpty(precondition.Datapoint.Units))
            {
                currentValue = $"{precondition.CurrentValue} {precondition.Datapoint.Units}";
                triggerValue = $"{precondition.TriggerValue} {precondition.Datapoint.Units}";
            }

            TextView txtPreconditionName = convertView.FindViewById<TextView>(Resource.Id.txtPreconditionName);
            TextView txtCurrentValue = convertView.FindViewById<TextView>(Resource.Id.txtCurrentValue);
            View divider = convertView.FindViewById(Resource.Id.divider05);


            txtPreconditionName.Text = $"{precondition.Datapoint.LongDescription} - {triggerTypeSymbol} {triggerValue}";
            txtCurrentValue.Text = currentValue;
            // The divider is hidden only on the row matching the last precondition, so no line is
            // drawn below the final entry.
            divider.Visibility = ViewModel.Preconditions.Last() == precondition ? ViewStates.Invisible : ViewStates.Visible;

            if (precondition.Satisfied)
            {
                var colorGreen = Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.PreconditionSatisfied);
                var greeColor = new Android.Graphics.Color(colorGreen);
                txtCurrentValue.SetTextColor(greeColor);
            }
            else
            {
                txtCurrentValue.SetTextColor(Android.Graphics.Color.Red);
            }

            return convertView;
        }
    }
}
