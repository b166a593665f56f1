/*
 * A NestedScrollView that reports taps made without scrolling through TouchAction and scrolls
 * itself once in response to an MvvmCross ScrollMessage. Each constructor except the JNI one
 * subscribes to the messenger. The first message scrolls the view and ends the subscription, and
 * RegisterMessenger subscribes again for the next one.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.Core.Widget;
using Express.Messages;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Handler = Android.OS.Handler;
using Rect = Android.Graphics.Rect;

namespace Express.Droid.CustomControls
{
    public class InvalidatingScrollView : NestedScrollView
    {
        private IMvxMessenger _messenger;
        /// <summary>
        /// Holding the token in a field keeps the subscription alive and gives Unsubscribe what it
        /// needs.
        /// </summary>
        private MvxSubscriptionToken token;
        
        /// <summary>
        /// Used when the runtime wraps an existing Java object; it does not subscribe, so
        /// RegisterMessenger must be called to receive scroll messages.
        /// </summary>
        protected InvalidatingScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public InvalidatingScrollView(Context context) : base(context)
        {
            Init();
        }

        public InvalidatingScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public InvalidatingScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public void Init()
        {
            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            token = _messenger.Subscribe<ScrollMessage>(OnScrollMessage);
        }

        public void RegisterMessenger()
        {
            if (_messenger == null)
                _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // Drops any previous subscription first so at most one handler is registered.
            if (token != null)
                _messenger.Unsubscribe<ScrollMessage>(token);
            token = _messenger.Subscribe<ScrollMessage>(OnScrollMessage);
        }

        public Action TouchAction { get; set; }
        
        //Scrolled touch
        private bool scrolling;
        
        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            // Any change of offset during a gesture marks it as a scroll rather than a tap.
            if (l != oldl || t != oldt)
            {
                scrolling = true;
            }
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            if (ev.Action == MotionEventActions.Down)
            {
                // Each new gesture starts as a potential tap.
                scrolling = false;

                return base.OnTouchEvent(ev);
            }
            else if (ev.Action == MotionEventActions.Up)
            {
                if (!scrolling)
                {
                    // Does nothing if TouchAction is not set and the user taps without scrolling.
                    TouchAction?.Invoke();
                    
                    scrolling = false;
                }

                return base.OnTouchEvent(ev);
            }
            else
            {
                return base.OnTouchEvent(ev);
            }
        }

        private void OnScrollMessage(ScrollMessage message)
        {
            // Posting defers the scroll to a later pass of the current thread's looper instead of
            // scrolling while the message is being handled.
            var handler = new Handler();
            var rect = new Rect();
            GetGlobalVisibleRect(rect);

            handler.Post(() => {
                // Scrolls by the gap between the requested position and the view's on-screen top,
                // measured when the message arrived; Position 900 with the top at 300 scrolls down
                // 600 px.
                ScrollBy(0, message.Position - rect.Top);
            });
            
            // One-shot: later messages are ignored until RegisterMessenger subscribes again.
            _messenger.Unsubscribe<ScrollMessage>(token);
        }
    }
}
