/*
 * Shows an error screen whose caption and HTML message come from the ErrorDialogService resolved
 * at construction, and the activity acts as the movement method for its own message text. OnCreate
 * sets the layout and installs the activity as that movement method. OnStart fills both text views
 * each time the activity becomes visible. OnTouchEvent passes a finger-up on the message to the
 * service's OnLinkClicked callback. Transition animations are turned off when the activity starts
 * and when it pauses.
 */
using System;
using Android.App;
using Java.Lang;
using Android.Runtime;
using Android.Widget;
using Android.OS;
using Java.Util.Concurrent;
using Android.Text;
using Android.Views;
using Android.Content.PM;
using Android.Text.Method;
using CommonServiceLocator;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Views;
using Torlalor.Mobile.Droid.Model;

namespace Torlalor.Mobile.Droid.Activities
{
    /// <summary>
    /// NoHistory keeps the activity out of the back stack, so once the user leaves it, Back cannot
    /// return to it.
    /// </summary>
    [Activity(Label = "ErrorMessageActivity", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    class ErrorMessageActivity : TorlalorActivity, IMovementMethod
    {
        /// <summary>
        /// Every later read of Caption, Message and OnLinkClicked goes through this one instance,
        /// so the screen shows whatever the service holds when OnStart runs.
        /// </summary>
        readonly ErrorDialogService ErrorDialogService;
        string _title;
        string _message;
        public string Title { get { return _title; } set { _title = value; } }
        public string Message { get { return _message; } set { _message = value; } }

        public ErrorMessageActivity() : base()
        {
            // The cast requires the registered IErrorDialogService to be an ErrorDialogService,
            // since Caption, Message and OnLinkClicked are read from it.
            ErrorDialogService = (ErrorDialogService)ServiceLocator.Current.GetInstance<IErrorDialogService>();
        }

        /// <summary>
        /// Both properties call FindViewById on every access, so they only return the views after
        /// SetContentView has run in OnCreate.
        /// </summary>
        TextView Title_TextView { get { return FindViewById<TextView>(Resource.Id.title); } }
        TextView Content_TextView { get { return FindViewById<TextView>(Resource.Id.content); } }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ErrorMessageLayout);

            // Routes touch events on the message text to this activity's OnTouchEvent below.
            Content_TextView.MovementMethod = this;
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Passing zero for both animation resources turns off the transition as the activity
            // pauses.
            OverridePendingTransition(0,0);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The text is set in OnStart rather than OnCreate, so a restarted activity picks up a
            // changed caption and message.
            Title_TextView.Text = ErrorDialogService.Caption;

            // Html.FromHtml is deprecated in API levels 24.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 24)
            {
                // ModeLegacy keeps the older layout of block elements, so both branches render the
                // message the same way. A Spannable buffer gives the movement method an
                // ISpannable.
                Content_TextView.SetText(Html.FromHtml(ErrorDialogService.Message, FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
            }
            else
            {
                Content_TextView.SetText(Html.FromHtml(ErrorDialogService.Message), TextView.BufferType.Spannable);
            }
            
            OverridePendingTransition(0, 0);
        }

        /// <summary>
        /// This member and the empty or false-returning members below leave selection, keys, focus,
        /// trackball and generic motion unhandled. Only OnTouchEvent does any work.
        /// </summary>
        public bool CanSelectArbitrarily()
        {
            return false;
        }

        public void Initialize(TextView widget, ISpannable text)
        {
        }

        public bool OnGenericMotionEvent(TextView widget, ISpannable text, MotionEvent e)
        {
            return false;
        }

        public bool OnKeyDown(TextView widget, ISpannable text, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public bool OnKeyOther(TextView view, ISpannable text, KeyEvent e)
        {
            return false;
        }

        public bool OnKeyUp(TextView widget, ISpannable text, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public void OnTakeFocus(TextView widget, ISpannable text, [GeneratedEnum] FocusSearchDirection direction)
        {
        }

        public bool OnTouchEvent(TextView widget, ISpannable text, MotionEvent e)
        {
            // Any Up event on the message triggers the callback, not only one over a link span.
            // Down, Move and all other actions fall through.
            switch(e.Action)
            {
                // Only launch links when the action is ACTION_UP (or they will launch twice)
                case MotionEventActions.Up:
                    if (widget == Content_TextView)
                        ErrorDialogService.OnLinkClicked?.Invoke();
                    break;
            }

            // Reports every touch as handled, whatever its action.
            return true;
        }

        public bool OnTrackballEvent(TextView widget, ISpannable text, MotionEvent e)
        {
            return false;
        }
    }
}
