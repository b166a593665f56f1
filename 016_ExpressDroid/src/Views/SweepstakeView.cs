/*
 * Fragment for the sweepstake screen. After the base class inflates the layout, the text views for
 * the sweepstakes URL and the rules get underlined text.
 */
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Express.Core;
using Express.ViewModels;
using Java.Interop;
using Microsoft.AppCenter.Analytics;
using MvvmCross;
using Express.Droid.Fragments;
using Android.Runtime;
using Android.Views;
using Express.Droid.Presenters;
using Google.Android.Material.Tabs;
using TabLayout = Google.Android.Material.Tabs.TabLayout;
using MvvmCross.Plugin.Messenger;

namespace Express.Droid.Views
{
    [ExpressTabBarMvxModal(isModal: false)]
    [Register("express.droid.views.SweepstakeView")]
    public class SweepstakeView : BaseFragment<SweepstakeViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_sweepstake;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            TextView TextViewSweepstakesUrl = view.FindViewById<TextView>(Resource.Id.TextViewSweepstakesUrl);
            TextView TextViewSweepstakesRules = view.FindViewById<TextView>(Resource.Id.TextViewSweepstakesRules);
            // Assigning the flags replaces any paint flags the text view already had; it does not
            // add UnderlineText to them.
            TextViewSweepstakesUrl.PaintFlags = PaintFlags.UnderlineText;
            TextViewSweepstakesRules.PaintFlags = PaintFlags.UnderlineText;

            return view;
        }
    }

}
