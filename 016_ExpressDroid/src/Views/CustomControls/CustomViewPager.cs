/*
 * A ViewPager that can mute user swipes and veto page changes. When IsSwipingEnabled is off, touch
 * results are masked. Setting CurrentItem asks Delegate.CanSelectTab: a refusal resets the linked
 * TabLayout to the current page, and an approval raises PageWillChange with the page being left.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Express.Droid.Fragments;
using Google.Android.Material.Tabs;
using System;

namespace Express.Droid.Views.CustomControls
{
    public class CustomViewPager : ViewPager
    {
        public CustomViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public CustomViewPager(Context context) : base(context) { }

        public CustomViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public CustomViewPagerDelegate Delegate { get; set; }
        public TabLayout PageTabs { get; set; }
        public bool IsSwipingEnabled { get; set; } = true;
        public EventHandler<PageSelectedEventArgs> PageWillChange;

        public override bool OnTouchEvent(MotionEvent ev)
        {
            var touch = base.OnTouchEvent(ev);
            // The base handler runs either way, and only its return value is masked by
            // IsSwipingEnabled.
            return IsSwipingEnabled && touch;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            var intercept = base.OnInterceptTouchEvent(ev);
            return IsSwipingEnabled && intercept;
        }

        public override int CurrentItem
        {
            get => base.CurrentItem;
            set
            {
                var current = base.CurrentItem;
                if (current == value) return;
                // With no Delegate, every change is allowed. Example: on page 0, setting 2 while
                // CanSelectTab(2) is false keeps page 0 and reselects tab 0; PageTabs must be set
                // for this path.
                if (Delegate != null && !Delegate.CanSelectTab(value))
                {
                    PageTabs.SetScrollPosition(CurrentItem, 0.0f, true);
                    SetCurrentItem(CurrentItem, false);
                    PageTabs.GetTabAt(CurrentItem).Select();
                }
                else
                {
                    PageWillChange?.Invoke(this, new PageSelectedEventArgs(current));
                    base.CurrentItem = value;
                }
            }
        }
    }
}
