/*
 * One page of the job schedule pager, holding the clock-in and clock-out buttons and the clock
 * area. After OnCreateView looks these views up, the parent schedule fragment calls the position
 * methods to place contextual help markers. X is derived from the main content width and Y from
 * the element's location, after negative coordinates are clamped to zero and fixed corrections are
 * added. Each position method returns null when its views were not found.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Express.Droid.Fragments;
using Express.Droid.Views.CustomControls;
using Express.ViewModels.MyJobs;

using System;

namespace Express.Droid.Views
{
    [Activity(Label = "MyJobSchedulePageFragment")]
    public class MyJobSchedulePageFragment : BaseFragment<MyJobSchedulePageViewModel>
    {
        private Button _clockInButton;
        private Button _clockOutButton;
        private View _view;
        private LinearLayout _clockContent;
        private LinearLayout _mainPageContent;

        /// <summary>
        /// Pixel offsets: every returned X moves 30 px left, while the Y correction moves only the
        /// clock-in Y up 50 px.
        /// </summary>
        private const int _xPositionCorrector = -30;
        private const int _yPositionCorrector = -50;

        protected override int FragmentId
        {
            get { return Resource.Layout.fragment_tabbar_myjobs_schedule_page; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            if (_view != null)
            {
                _clockInButton = (Button)_view.FindViewById(Resource.Id.clockInButton);
                _clockOutButton = (Button)_view.FindViewById(Resource.Id.clockOutButton);
                _clockContent = (LinearLayout)_view.FindViewById(Resource.Id.clockContent);
                _mainPageContent = (LinearLayout)_view.FindViewById(Resource.Id.mainPageContent);

                TextView clockInLabel = (TextView)_view.FindViewById(Resource.Id.lbltvClockInTime);
                // Assigning PaintFlags underlines the clock-in time label and replaces any other
                // paint flags it had.
                clockInLabel.PaintFlags = PaintFlags.UnderlineText;
            }

            return _view;
        }

        /// <summary>
        /// Example: content 1080 px wide, button at window Y 600 and 120 px tall gives (540 - 30,
        /// 600 + 60 - 50, true) = (510, 610, true). This uses window coordinates, while
        /// ClockOutButtonPosition uses screen coordinates.
        /// </summary>
        public Tuple<int, int, bool> ClockInButtonPosition()
        {
            if (_clockInButton != null && _mainPageContent != null)
            {
                int[] locations = new int[2];
                _clockInButton.GetLocationInWindow(locations);
                locations = LocationController(locations);
                return new Tuple<int, int, bool>(_mainPageContent.Width / 2 + _xPositionCorrector, locations[1] + _clockInButton.Height / 2 + _yPositionCorrector, true);
            }

            return null;
        }

        public Tuple<int, int, bool> ClockOutButtonPosition()
        {
            if (_clockOutButton != null && _mainPageContent != null)
            {
                int[] locations = new int[2];
                _clockOutButton.GetLocationOnScreen(locations);
                locations = LocationController(locations);
                // X sits at three quarters of the content width minus 30 (780 for 1080 px); Y is
                // the button's top edge with no correction.
                return new Tuple<int, int, bool>(_mainPageContent.Width * 3 / 4 + _xPositionCorrector, locations[1], true);
            }

            return null;
        }

        public Tuple<int, int> ContentClockPosition()
        {
            if (_clockContent != null && _mainPageContent != null)
            {
                int[] locations = new int[2];
                _clockContent.GetLocationInWindow(locations);
                locations = LocationController(locations);
                // Y is the bottom edge of the clock area, with no Y correction.
                return new Tuple<int, int>(_mainPageContent.Width / 2 + _xPositionCorrector, locations[1] + _clockContent.Height);
            }

            return null;
        }

        /// <summary>
        /// Clamps negative coordinates to zero in place and returns the same array, so a view above
        /// the window's top edge gives Y 0.
        /// </summary>
        private int[] LocationController(int[] location)
        {
            for (int locationIterator = 0; locationIterator < location.Length; locationIterator++)
            {
                if (location[locationIterator] < 0)
                {
                    location[locationIterator] = 0;
                }
            }

            return location;
        }

        public View GetFragmentView()
        {
            return _view;
        }
    }
}
