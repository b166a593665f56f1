/*
 * Runs a landscape screen where a duration from 3 to 20 is picked on a horizontally scrolling
 * strip of equal square frames. The selected hand, sequence type and several popups follow bound
 * view-model properties. InitView sizes the frames from the screen and fills the strip, and the
 * first global layout then scrolls to a default frame. Clicks and settled scrolls reported by
 * CustomHorizontalScrollView snap the strip to a whole frame and recompute ActiveNumber. Its
 * setter recolours the labels and writes DurationTimeValue, which is bound two-way to the view
 * model's Duration_Time. Popup flags swap popup layouts in and out, and Back either closes certain
 * popups or asks before leaving.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Zenvafen.Ralvolor.Core.DataModel;
using Cirrious.MvvmCross.Binding.BindingContext;
using Zenvafen.Ralvolor.Core.ViewModels;
using Zenvafen.Ralvolor.Droid.Helpers;
using Android.Content.PM;
using Zenvafen.Ralvolor.Droid.Controls;
using Zenvafen.Ralvolor.Droid.Views.Base;

namespace Zenvafen.Ralvolor.Droid.Views
{
    /// <summary>
    /// SingleTop makes Android reuse an instance already on top of the task instead of stacking a
    /// second copy, and the screen is locked to landscape.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Landscape, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class TestParameterView : ConnectionPopupView,
        ViewTreeObserver.IOnGlobalLayoutListener
    {
        #region Properties
        /// <summary>
        /// Container inside the scroll view that receives the 20 frame TextViews;
        /// OnSelectedNumberChanged and InactiveAll reach the same container as the scroll view's
        /// first child.
        /// </summary>
        private LinearLayout imageGallary;
        private CustomHorizontalScrollView scrollView;
        private ImageView circle;
        /// <summary>
        /// These static sizes are assigned only in InitView, so they read zero until it has run.
        /// </summary>
        public static int ScrollWidthPx;
        public static int ScrollWidthDp;
        public static int ScrollHeight;
        public static int FrameSizePx;
        public static int FrameSizeDp;

        /// <summary>
        /// The first labelled frame shows minNumber; maxNumber is both the highest label and the
        /// total frame count, including the two blank ones.
        /// </summary>
        const int minNumber = 3;
        const int maxNumber = 20;

        /// <summary>
        /// Each frame is 36% of the strip width, so about 2.8 frames fit in view at once.
        /// </summary>
        const int eachFramePercent = 36;
        const int totalScrollMargin = 30;
        int timeRange;
        /// <summary>
        /// Used twice: as a negative left margin on the first frame, and to shift the click
        /// thresholds in OnClickNumberSelect.
        /// </summary>
        int firstFrameMargin;

        #endregion

        protected override void InitView()
        {
            base.InitView();

            // Set Scrollview width to half of the smaller screen dimension, minus the margin
            var popupWidth = FindViewById<LinearLayout>(Resource.Id.sequenceHand).Width;
            var totalScrollMarginPix = ResolutionHelper.ToPixel(totalScrollMargin);
            var screenWidth = ResolutionHelper.Width;
            var screenHeight = ResolutionHelper.Height;
            // Example: with a 1080 px short side and a 60 px margin, the strip is (1080 - 60) / 2
            // = 510 px wide.
            ScrollWidthPx = (Math.Min(screenWidth, screenHeight) - totalScrollMarginPix) / 2;
            ScrollWidthDp = ResolutionHelper.ToDp(ScrollWidthPx);

            // Integer arithmetic truncates, e.g. 255 dp * 36 / 100 = 91 dp; the pixel size is then
            // derived back from that dp value.
            FrameSizeDp = ScrollWidthDp * eachFramePercent / 100;
            FrameSizePx = ResolutionHelper.ToPixel(FrameSizeDp);
            // 4% of the strip width, e.g. 510 px gives 20 px after the cast truncates 20.4.
            firstFrameMargin = (int)(ScrollWidthPx * 4.0f / 100.0f);


            imageGallary = FindViewById<LinearLayout>(Resource.Id.scrolledContainer);

            timeRange = maxNumber;

            // Display 20 items (3 to 20) in the horizontal scroll bar
            // Numbers have been replaced by durations time

            var tvGeneral = new TextView[timeRange];
            // Index 0 and the last index stay blank so the labels can scroll to either end;
            // indices 1 to 18 carry the labels.
            for (int n = 0; n < timeRange; n++)
            {
                tvGeneral[n] = new TextView(this);
              
                if ((n != 0) && (n != timeRange - 1))
                {
                    // Label is n + 2, so index 1 shows 3 and index 18 shows 20.
                    tvGeneral[n].Text = (n + minNumber - 1).ToString();
                }

                tvGeneral[n].TextSize = 29;
                tvGeneral[n].TextAlignment = TextAlignment.Center;
                tvGeneral[n].Gravity = GravityFlags.Center;

                tvGeneral[n].SetTextColor(ColorHelper.InactiveColor);

                // Frame 1 (label 3) starts highlighted; OnGlobalLayout later moves the highlight
                // to the default frame.
                if (n == 1)
                {
                    tvGeneral[n].SetTextColor(ColorHelper.ActiveColor);
                }

                var layout = new LinearLayout.LayoutParams(FrameSizePx, FrameSizePx);

                // Only the first frame gets the negative left margin, which pulls the whole row
                // left by firstFrameMargin.
                if (n == 0)
                {
                    layout = new LinearLayout.LayoutParams(FrameSizePx, FrameSizePx);
					layout.SetMargins(-firstFrameMargin, 0, 0, 0);
                }

                tvGeneral[n].LayoutParameters = layout;

                imageGallary.AddView(tvGeneral[n]);
            }

            scrollView = FindViewById<CustomHorizontalScrollView>(Resource.Id.scrollView);
            // The custom scroll view reports taps with an x position and a scroll end with its
            // direction; both paths end by snapping and updating ActiveNumber.
            scrollView.ClickNumberSelect += OnClickNumberSelect;
            scrollView.CheckScrollFinish += OnCheckScrollFinish;
            // Deferred to the first global layout, because scrolling before the strip is measured
            // would have no effect.
            scrollView.ViewTreeObserver.AddOnGlobalLayoutListener(this);

            circle = FindViewById<ImageView>(Resource.Id.circle);
            // Marker circle is made exactly one frame tall.
            circle.LayoutParameters.Height = FrameSizePx;
        }

        /// <summary>
        /// Scrolls five frames in and sets ActiveNumber to 6, which matches what FindActiveNumber
        /// gives for ScrollX = 5 * FrameSizePx and yields a duration of 8.
        /// </summary>
        public void OnGlobalLayout()
        {
            int initialScrollX = FrameSizePx * 5;
            scrollView.ScrollTo(initialScrollX , 0);

            // Default marker to 6
            ActiveNumber = 6;

            // Removing the listener makes this a one-time initialisation, so later layout passes
            // do not reset the user's selection.
            scrollView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
        }

        /// <summary>
        /// Polls ScrollX every 50 ms and snaps to a frame once two samples match, meaning the fling
        /// has stopped.
        /// </summary>
        private async void OnCheckScrollFinish(bool IsScrollToLeft)
        {
            try
            {
                int count = 0, initialX;
                // Capped at 100 checks, about 5 seconds; if scrolling never settles within that
                // time, no snap happens.
                while (count < 100)
                {
                    initialX = scrollView.ScrollX;

                    await Task.Delay(50);

                    if (scrollView.ScrollX == initialX)
                    {
                        // scroll is stopped
                        ScrollAdjust(IsScrollToLeft);
                        break;
                    }
                    count++;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Snaps to the nearest frame boundary; the direction argument does not affect the result.
        /// </summary>
        public void ScrollAdjust(bool direction)
        {
            // Example: FrameSizePx 100 and ScrollX 230 gives res 30, which scrolls back 30;
            // ScrollX 270 gives res 70, which scrolls forward 30.
            float res = scrollView.ScrollX % FrameSizePx;

            int smallMargin = FrameSizePx / 2;

            float adjustX;
            if (res < smallMargin)
                adjustX = -res;
            else
                adjustX = FrameSizePx - res;

            scrollView.SmoothScrollBy((int)adjustX, 0);

            // Computed from ScrollX at this instant, while the smooth scroll may still be
            // animating.
            ActiveNumber = FindActiveNumber();
        }

        /// <summary>
        /// Rounds ScrollX to a frame count, rounding up only when the remainder is more than half a
        /// frame. Example: frame 100, ScrollX 250 gives index 2 and returns 3 (duration 4); ScrollX
        /// 251 returns 4.
        /// </summary>
        public int FindActiveNumber()
        {
            int currentX = scrollView.ScrollX;

            var mod = (currentX) % FrameSizePx;
            var index = mod > FrameSizePx / 2 ? (currentX / FrameSizePx) + 1 : currentX / FrameSizePx;

            // The +1 skips the blank frame at index 0, so ScrollX 0 selects child 1, labelled 3.
            return index + 1;
        }

        /// <summary>
        /// The scrollX parameter is a tap position compared against frame-based thresholds, while
        /// scrollView.ScrollX is the current scroll offset.
        /// </summary>
        private void OnClickNumberSelect(float scrollX)
        {
            // check if current state is middle
            var mod = scrollView.ScrollX % FrameSizePx;
            // If the strip is more than 5 px off a frame boundary, the tap only snaps it and is
            // otherwise ignored.
            if (mod > 5 && mod < FrameSizePx - 5)
            {
                ScrollAdjust(true);
                return;
            }

            // Example with frame 100 and margin 20: a tap beyond 180 advances one frame, a tap
            // below 80 goes back one, and taps in between do nothing.
            if (scrollX > (2 * FrameSizePx - firstFrameMargin))
            {
                scrollView.SmoothScrollBy(FrameSizePx, 0);
                ActiveNumber = FindActiveNumber();
            }
            else if (scrollX < (FrameSizePx - firstFrameMargin))
            {
                scrollView.SmoothScrollBy(-FrameSizePx, 0);
                ActiveNumber = FindActiveNumber();
            }
        }

        public delegate void SelectedNumber(int ActiveNumber);

        int _activeNumber;
        /// <summary>
        /// The setter always runs OnSelectedNumberChanged, even when the value is unchanged, so
        /// colours and the bound duration are refreshed on every assignment.
        /// </summary>
        public int ActiveNumber {
            get => _activeNumber;
            set {
                _activeNumber = value;
                OnSelectedNumberChanged(_activeNumber);
            }
        }

        /// <summary>
        /// Turns a frame index into a duration with activeNumber + 2, matching the label text from
        /// InitView (frame 6 gives 8), then highlights only that frame.
        /// </summary>
        private void OnSelectedNumberChanged(int activeNumber)
        {
            // Display Duration Time

            DurationTimeValue = (byte)(activeNumber + minNumber - 1);

            // The scroll view's first child is the frame container filled in InitView.
            var linearLayout = (LinearLayout)scrollView.GetChildAt(0);

            InactiveAll();
            ((TextView)linearLayout.GetChildAt(activeNumber)).SetTextColor(ColorHelper.TPActiveColor);
        }

        /// <summary>
        /// Assumes exactly maxNumber children, as created in InitView.
        /// </summary>
        private void InactiveAll()
        {
            var linearLayout = (LinearLayout)scrollView.GetChildAt(0);

            for (int i = 0; i < maxNumber; i++)
            {
                ((TextView)linearLayout.GetChildAt(i)).SetTextColor(ColorHelper.TPInactiveColor);
            }
        }

        #region Bindings

        /// <summary>
        /// Popup flags, hand and sequence type flow from the view model into this view; only the
        /// duration also flows back.
        /// </summary>
        protected override void CreateBinding()
        {
            base.CreateBinding();

            var set = this.CreateBindingSet<TestParameterView, TestParameterViewModel>();

            set.Bind(this).For(x => x.IsPopupMissingTestParameterShown).To(vm => vm.IsPopupMissingTestParameterShown);
            set.Bind(this).For(x => x.IsPopupNoConnectionShown).To(vm => vm.IsPopupNoConnectionShown);
            set.Bind(this).For(x => x.IsPopupConnectionProblemShown).To(vm => vm.IsPopupConnectionProblemShown);

            set.Bind(this).For(x => x.ClickedHand).To(vm => vm.ClickedHand);
            set.Bind(this).For(x => x.SequenceTestClicked).To(vm => vm.SequenceTestClicked);
            // For the two-way binding, MvvmCross listens to the DurationTimeValueChanged event,
            // which follows its PropertyNameChanged convention.
            set.Bind(this).For(x => x.DurationTimeValue).To(vm => vm.Duration_Time).TwoWay();
           
            set.Apply();
        }

        #endregion

        /// <summary>
        /// With a popup open, Back closes it only for the listed popup kinds; the no-connection and
        /// connection-problem popups stay open. With no popup, Back asks before leaving.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsPopupShowed)
            {
                if (IsPopupNoBluetoothShown || IsPopupNoWifiShown || IsPopupReconnectShown || IsPopupMissingTestParameterShown)
                {
                    IsPopupShowed = false;
                }
            }
            else
            {
                ShowPopupExitQuestion();
            }
        }

        private SequenceTest _sequenceTestClicked;
        /// <summary>
        /// Alternative and Consecutive swap which side image uses the selected drawable and which
        /// pair of texts is highlighted; any other value is stored without changing the views.
        /// </summary>
        public SequenceTest SequenceTestClicked
        {
            get { return _sequenceTestClicked; }
            set
            {
                // Views are looked up again on every set, so this setter needs the layout to be
                // already inflated.
                ImageView SequenceRightImage = FindViewById<ImageView>(Resource.Id.SequenceRightImage);
                ImageView SequenceLeftImage = FindViewById<ImageView>(Resource.Id.SequenceLeftImage);
                TextView SequenceTestRightText = FindViewById<TextView>(Resource.Id.SequenceRightText);
                TextView SequenceTestLeftText = FindViewById<TextView>(Resource.Id.SequenceLeftText);
                TextView SequenceHandLeftText = FindViewById<TextView>(Resource.Id.SequenceHandLeftText);
                TextView SequenceHandRightText = FindViewById<TextView>(Resource.Id.SequenceHandRightText);

                _sequenceTestClicked = value;

                if (value == SequenceTest.Alternative)
                {
                    SequenceRightImage.SetImageResource(Resource.Drawable.right_hand_sel);
                    SequenceRightImage.SetScaleType(ImageView.ScaleType.CenterInside);
                    SequenceRightImage.SetAdjustViewBounds(true);

                    SequenceLeftImage.SetImageResource(Resource.Drawable.left_hand_unsel);
                    SequenceLeftImage.SetScaleType(ImageView.ScaleType.CenterInside);
                    SequenceLeftImage.SetAdjustViewBounds(true);

                    SequenceHandRightText.SetTextColor(ColorHelper.TPInactiveColor);
                    SequenceHandLeftText.SetTextColor(ColorHelper.TPInactiveColor);
                    SequenceTestRightText.SetTextColor(ColorHelper.TPActiveColor);
                    SequenceTestLeftText.SetTextColor(ColorHelper.TPActiveColor);
                }
                else if (value == SequenceTest.Consecutive)
                {
                    SequenceRightImage.SetImageResource(Resource.Drawable.right_hand_unsel);
                    SequenceRightImage.SetScaleType(ImageView.ScaleType.CenterInside);
                    SequenceRightImage.SetAdjustViewBounds(true);

                    SequenceLeftImage.SetImageResource(Resource.Drawable.left_hand_sel);
                    SequenceLeftImage.SetScaleType(ImageView.ScaleType.CenterInside);
                    SequenceLeftImage.SetAdjustViewBounds(true);

                    SequenceTestRightText.SetTextColor(ColorHelper.TPInactiveColor);
                    SequenceTestLeftText.SetTextColor(ColorHelper.TPInactiveColor);
                    SequenceHandRightText.SetTextColor(ColorHelper.TPActiveColor);
                    SequenceHandLeftText.SetTextColor(ColorHelper.TPActiveColor);
                }
            }
        }

        /// <summary>
        /// Raised on every set, including same-value sets, so the view model receives each
        /// assignment.
        /// </summary>
        public event EventHandler DurationTimeValueChanged;

        private byte _durationTimeValue;
        public byte DurationTimeValue
        {
            get { return _durationTimeValue; }
            set
            {
                _durationTimeValue = value;
                DurationTimeValueChanged?.Invoke(this, null);
            }
        }

        private Hand _clickedHand;
        /// <summary>
        /// Left and Right each swap the selected and unselected drawables and text colours between
        /// the two hand views; other values only store the field.
        /// </summary>
        public Hand ClickedHand
        {
            get { return _clickedHand; }
            set
            {
                _clickedHand = value;

                ImageView HandRightImage = FindViewById<ImageView>(Resource.Id.testParameterSubHandRightImage);
                ImageView HandLeftImage = FindViewById<ImageView>(Resource.Id.testParameterSubHandLeftImage);
                TextView HandRightText = FindViewById<TextView>(Resource.Id.testParameterSubHandRightText);
                TextView HandLeftText = FindViewById<TextView>(Resource.Id.testParameterSubHandLeftText);

                if (value == Hand.Left)
                {
                    HandRightImage.SetImageResource(Resource.Drawable.right_hand_smallsel);
                    HandRightImage.SetScaleType(ImageView.ScaleType.CenterInside);
                    HandRightImage.SetAdjustViewBounds(true);

                    HandLeftImage.SetImageResource(Resource.Drawable.left_hand_smallunsel);
                    HandLeftImage.SetScaleType(ImageView.ScaleType.CenterInside);
                    HandLeftImage.SetAdjustViewBounds(true);

                    HandRightText.SetTextColor(ColorHelper.HandLeftTextColor);
                    HandLeftText.SetTextColor(ColorHelper.TPInactiveColor);
                }
                else if (value == Hand.Right)
                {
                    HandRightImage.SetImageResource(Resource.Drawable.right_hand_smallunsel);
                    HandRightImage.SetScaleType(ImageView.ScaleType.CenterInside);
                    HandRightImage.SetAdjustViewBounds(true);

                    HandLeftImage.SetImageResource(Resource.Drawable.left_hand_smallsel);
                    HandLeftImage.SetScaleType(ImageView.ScaleType.CenterInside);
                    HandLeftImage.SetAdjustViewBounds(true);

                    HandLeftText.SetTextColor(ColorHelper.HandRightTextColor);
                    HandRightText.SetTextColor(ColorHelper.TPInactiveColor);
                }
            }
        }

        protected override int LayoutId
        {
            get { return Resource.Layout.TestParameterView; }
        }

        #region Popup

        private bool _isPopupMissingTestParameterShown;
        /// <summary>
        /// Setting true opens the matching popup; setting false clears IsPopupShowed, which also
        /// hides whatever popup is showing.
        /// </summary>
        public bool IsPopupMissingTestParameterShown
        {
            get { return _isPopupMissingTestParameterShown; }
            set
            {
                _isPopupMissingTestParameterShown = value;

                if (value) ShowPopupMissingTestParameter();
                else IsPopupShowed = false;
            }
        }

        private bool _isPopupNoConnectionShown;
        public bool IsPopupNoConnectionShown
        {
            get { return _isPopupNoConnectionShown; }
            set
            {
                _isPopupNoConnectionShown = value;

                if (value) ShowPopupNoConnection();
                else IsPopupShowed = false;
            }
        }

        private bool _isPopupConnectionProblemShown;
        public bool IsPopupConnectionProblemShown
        {
            get { return _isPopupConnectionProblemShown; }
            set
            {
                _isPopupConnectionProblemShown = value;

                if (value) ShowPopupConnectionProblem();
                else IsPopupShowed = false;
            }
        }

        /// <summary>
        /// Yes closes the popup and leaves the screen; Cancel only closes the popup.
        /// </summary>
        private void ShowPopupExitQuestion()
        {
            HideKeyboard();

            View popupView = SetPopupLayout(Resource.Layout.PopupLeaveTestYesNoContent);
            IsPopupShowed = true;

            popupView.FindViewById(Resource.Id.buttonExitYes).Click += (a, b) => {
                IsPopupShowed = false;

                // Finish is called before the base Back handling, so the activity ends even if the
                // base does more than finish.
                Finish();
                base.OnBackPressed();
            };

            popupView.FindViewById(Resource.Id.buttonExitCancel).Click += (a, b) => {
                IsPopupShowed = false;
            };
        }

        private void ShowPopupMissingTestParameter()
        {
            HideKeyboard();

            View popupView = SetPopupLayout(Resource.Layout.PopupTestParam);
            IsPopupShowed = true;

            popupView.FindViewById(Resource.Id.buttonTpPopupOk).Click += (a, b) => {
                // OK clears the bound flag instead of IsPopupShowed directly, so the flag and the
                // popup state stay in sync through the setter.
                IsPopupMissingTestParameterShown = false;
            };
        }

        private void ShowPopupNoConnection()
        {
            HideKeyboard();
            // This popup wires no buttons here, and Back does not close it, so it stays until the
            // bound flag becomes false.
            View popupView = SetPopupLayout(Resource.Layout.PopupTpNoConnection);
            IsPopupShowed = true;
        }

        private void ShowPopupConnectionProblem()
        {
            HideKeyboard();

            View popupView = SetPopupLayout(Resource.Layout.PopupConnectionProblem);

            // OK clears the flag, which closes the popup through the property setter.
            popupView.FindViewById(Resource.Id.buttonConnectionPopupOk).Click += (a, b) => {
                IsPopupConnectionProblemShown = false;
            };

            IsPopupShowed = true;
        }
        #endregion
    }
}
