/*
 * Shows a bar at the top of the screen as a separate window added through the activity's
 * WindowManager, and can update its text or remove it. ShowSynchronizationBar stores its activity
 * in _context, and HideSynchronizationBar reuses it, so hide needs an earlier show. Update instead
 * uses whatever activity is current. All view work is posted to the UI thread, and
 * _synchronizationBarView holds the single bar view the three operations share.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Interfaces;
using Express.Services.Synchronization;
using Plugin.CurrentActivity;

namespace Express.Droid.Services.Synchronization
{
    public class DroidSynchronizationBarService : ISynchronizationBarService
    {
        private View _synchronizationBarView;
        private Activity _context;

        public void ShowSynchronizationBar(string title)
        {
            _context = CrossCurrentActivity.Current.Activity;
            // Window and view calls must run on the UI thread, so the work is posted there.
            _context.RunOnUiThread(() => ShowSynchronizationBarUnsafe(title, _context));
        }

        private void ShowSynchronizationBarUnsafe(string title, Context context)
        {
            try
            {
                var windowManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
                // Each show inflates a new view and replaces the field's reference.
                _synchronizationBarView = View.Inflate(context, Resource.Layout.SynchronizationBarLayout, null);
                _synchronizationBarView.FindViewById<TextView>(Resource.Id.synchronizationBarTextView).Text = title;

                // The layout parameters attach the window to the activity and keep it from taking
                // key focus, full width at the top, with the popup animation.
                var layoutParams =
                    new WindowManagerLayoutParams(ViewGroup.LayoutParams.MatchParent,
                        ViewGroup.LayoutParams.WrapContent,
                        WindowManagerTypes.ApplicationAttachedDialog,
                        WindowManagerFlags.NotFocusable,
                        Format.Jpeg)
                    {
                        Gravity = GravityFlags.Top | GravityFlags.FillHorizontal,
                        WindowAnimations = Resource.Style.PopupWindowAnimation,
                    };

                windowManager.AddView(_synchronizationBarView, layoutParams);
            }
            catch (Exception)
            {

            }
        }

        public void HideSynchronizationBar()
        {
            // Uses the activity captured by the last show; with no earlier show, _context is null
            // and this throws.
            _context.RunOnUiThread(() => HideSynchronizationBarUnsafe(_context));
        }

        private void HideSynchronizationBarUnsafe(Context context)
        {
            // A null WindowToken means the view is not attached to a window, so there is nothing
            // to remove and the field is left unchanged.
            if (_synchronizationBarView?.WindowToken == null)
            {
                return;
            }

            var windowManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            windowManager.RemoveView(_synchronizationBarView);
            // Cleared so a second hide call or a later update does nothing.
            _synchronizationBarView = null;
        }

        public void UpdateSynchronizationBar(string title)
        {
            CrossCurrentActivity.Current.Activity.RunOnUiThread(() => UpdateSynchronizationBarUnsafe(title));
        }

        private void UpdateSynchronizationBarUnsafe(string title)
        {
            // Does nothing when no bar has been shown or it has already been hidden.
            if (_synchronizationBarView != null)
            {
                _synchronizationBarView.FindViewById<TextView>(Resource.Id.synchronizationBarTextView).Text = title;
            }
        }
    }
}
