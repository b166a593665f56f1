/*
 * Shows the preconditions of a diagnostic test as a list under a fixed header, with each row's
 * current value coloured by whether it is satisfied. Activity lifecycle steps drive the view
 * model's appear and disappear commands: OnStart and OnResume run the appear commands, and OnPause
 * and OnStop run the disappear commands. A paused flag tells OnResume whether a stop came between,
 * so the will-appear command runs exactly once per return to the screen. While the activity is in
 * the foreground, ValueChanged events redraw only the affected row if it is on screen.
 */
namespace Torlalor.Mobile.Droid.Activities
{
    using System;
    using System.Linq;
    using Android.App;
    using Android.Graphics;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Torlalor.Mobile.Model;
    using Torlalor.Mobile.ViewModel;
    using GalaSoft.MvvmLight.Helpers;

    [Activity(Label = "PreconditionsActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class PreconditionsActivity : TorlalorActivity
    {
        private PreconditionsViewModel vm => App.ViewModelLocator.PreconditionsViewModel;
        /// <summary>
        /// Looks the ListView up on every access, so it resolves only after SetContentView.
        /// </summary>
        private ListView triggerList => FindViewById<ListView>(Resource.Id.TriggerList);

        public override TorlalorViewModel BaseViewModel => vm;

        /// <summary>
        /// True from OnPause until the next OnResume or OnStop.
        /// </summary>
        private bool paused;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.EditPreconditionsLayout);

            ActionButtonImage.SetImageResource(Resource.Mipmap.plus_white_48dp);

            TitleLabel.Text = vm.Title;
            SubtitleLabel.Text = vm.Vin;

            // The passed test is taken out of the navigation store, so it is read once here; a
            // recreated activity keeps the test already held by the view model.
            vm.Test = NavigationService.GetAndRemoveParameter<DiagnosticTest>(this.Intent) ?? vm.Test;

            // With no test, the description label is left empty.
            FindViewById<TextView>(Resource.Id.RecordedTestTextTextView).Text = vm.Test?.Description;
            FindViewById<TextView>(Resource.Id.PreconditionInstructionsTextView).Text = vm.Instructions;

            var header = LayoutInflater.Inflate(Resource.Layout.EditPreconditionsVinHeader, null);
            header.FindViewById<TextView>(Resource.Id.HeaderTextView).Text = GetString(Resource.String.PreconditionsHeader);

            // The header is not selectable and takes list position 0, so every precondition sits
            // one position later than its index in the collection. It is added here, before
            // OnStart sets the adapter.
            triggerList.AddHeaderView(header, null, false);
        }

        protected override void OnStart()
        {
            base.OnStart();

            vm.ViewWillAppearCommand.Execute(null);

            // Each start builds a new adapter over vm.Preconditions, using GetPreconditionAdapter
            // to bind each row.
            triggerList.Adapter = vm.Preconditions.GetAdapter(GetPreconditionAdapter);

        }

        protected override void OnResume()
        {
            base.OnResume();

            // ViewWillDisappear in OnPause released the view model's preconditions; after a pause
            // without a stop they are subscribed again here (OnStart does it after a stop).
            if (paused)
            {
                paused = false;
                vm.ViewWillAppearCommand.Execute(null);
            }

            // Subscribed in OnResume and removed in OnPause, so updates reach the list whenever
            // the activity is in the foreground.
            vm.ValueChanged += Vm_ValueChanged;

            vm.ViewDidAppearCommand.Execute(null);
        }

        protected override void OnPause()
        {
            base.OnPause();

            vm.ViewWillDisappearCommand.Execute(null);
            paused = true;

            vm.ValueChanged -= Vm_ValueChanged;
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Cleared so that the OnStart and OnResume after a stop do not both run the
            // will-appear command.
            paused = false;

            vm.ViewDidDisappearCommand.Execute(null);
        }

        private void Vm_ValueChanged(object sender, ConditionalValue e)
        {
            // Adds one to skip the header row; the third precondition, index 2, is at list
            // position 3.
            var index = vm.Preconditions.IndexOf(e) + 1;
            var first = triggerList.FirstVisiblePosition;
            var last = triggerList.LastVisiblePosition;

            //index of the updated item isn't on-screen
            if (index < first || index > last)
                return;

            // GetChildAt counts only visible children, so the list position is made relative to
            // the first visible one; if position 2 is first and index is 3, child 1 is the row.
            var context = triggerList.GetChildAt(index - first);

            if (context != null)
                triggerList.Adapter.GetView(index, context, triggerList);
        }

        private View GetPreconditionAdapter(int position, ConditionalValue precondition, View convertView)
        {
            // Reuses a recycled row when there is one and inflates a new one otherwise.
            convertView = convertView ?? LayoutInflater.Inflate(Resource.Layout.EditPreconditionsAdapter, null);

            //set the type/value to be dynamic based on the trigger type
            string type, currentValue, triggerValue;
            // Picks the label shown before the trigger value. None, TotalEngineHours and any
            // unlisted type get an empty label, which leaves a leading space before the value.
            switch(precondition.TriggerType)
            {
                case TriggerType.EngineHoursDeltaFromLastTestRecord:
                    type = Resources.GetString(Resource.String.PreconditionsEngineHours);
                    break;
                case TriggerType.TimeSinceLastTestRecord:
                    type = Resources.GetString(Resource.String.PreconditionsTimeDelta);
                    break;
                case TriggerType.DistanceSinceLastTestRecord:
                    type = Resources.GetString(Resource.String.PreconditionsDistance);
                    break;
                case TriggerType.ElapsedTime:
                    type = Resources.GetString(Resource.String.SimpleTimer);
                    break;
                case TriggerType.None:
                case TriggerType.TotalEngineHours:
                default:
                    type = string.Empty;
                    break;
            }

            currentValue = precondition.CurrentValue;
            triggerValue = precondition.TriggerValue;

            // Units are added to both values; with CurrentValue 12, TriggerValue 50 and Units km
            // this gives "12 km" and "50 km".
            if (!string.IsNullOrEmpty(precondition.Datapoint.Units))
            {
                currentValue = string.Format("{0} {1}", precondition.CurrentValue, precondition.Datapoint.Units);
                triggerValue = string.Format("{0} {1}", precondition.TriggerValue, precondition.Datapoint.Units);
            }

            var trigger = convertView.FindViewById<TextView>(Resource.Id.RecordedTestTextTextView);
            var value = convertView.FindViewById<TextView>(Resource.Id.PreconditionValue);
            var bottomBar = convertView.FindViewById(Resource.Id.PreconditionBottomBar);

            // Two lines: the datapoint description, then the type label and the trigger value.
            trigger.Text = string.Format("{0}\r\n{1} {2}" ,precondition.Datapoint.LongDescription, type, triggerValue);
            value.Text = currentValue;
            // Hides the separator only on the last precondition; Invisible keeps the row height
            // the same as the others.
            bottomBar.Visibility = vm.Preconditions.Last() == precondition ? ViewStates.Invisible : ViewStates.Visible;

            // Both branches set a colour, because a recycled row would otherwise keep the colour
            // from its earlier binding.
            if (!precondition.Satisfied)
            {
                value.SetTextColor(Color.Red);
            }
            else
            {
                var greenText = Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.torlalorGreenColor);
                value.SetTextColor(new Color(greenText));
            }

            return convertView;
        }
        
    }
}
