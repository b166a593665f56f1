/*
 * A horizontal scroll view that tells a tap from a drag and reports which one ended the touch.
 * Down records the start point and stops the parent from taking the gesture. Move keeps the
 * gesture a tap only while the finger stays inside a small slop. Up raises ClickNumberSelect with
 * the release x, or CheckScrollFinish with the drag direction. Each event is still passed to the
 * base class, so normal scrolling continues.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Zenvafen.Ralvolor.Droid.Helpers;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class CustomHorizontalScrollView : HorizontalScrollView
    {
        private bool _isClicked;

        /// <summary>
        /// These fields are static, so the touch start point and the last direction are shared by
        /// every instance.
        /// </summary>
        private static float _initialX, _initialY;
        public static bool IsScrollToLeft;

        private int offsetX, offsetY;

        private static int downScrollX;
        const int DEVIATION = 5;

        public event ScrollClick ClickNumberSelect;
        public event DragFinish CheckScrollFinish;


        public CustomHorizontalScrollView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CustomHorizontalScrollView(Context context) : base(context)
        {
        }

        public CustomHorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public delegate void ScrollClick(float scrollX);

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    Parent?.RequestDisallowInterceptTouchEvent(true);
                    _isClicked = true;
                    _initialX = e.GetX();
                    _initialY = e.GetY();
                    downScrollX = ScrollX;
                    break;
                case MotionEventActions.Move:
                    float x = e.GetX();
                    float y = e.GetY();
                    offsetX = (int)(_initialX - x);
                    offsetY = (int)(_initialY - y);
                    // Recomputed on every move from the start point, so a finger that drifts past
                    // DEVIATION (converted by ResolutionHelper.ToPixel) and comes back inside it
                    // still counts as a tap.
                    int inScrollTouchSlop = ResolutionHelper.ToPixel(DEVIATION);
                    _isClicked = (Math.Abs(offsetX) < inScrollTouchSlop) && (Math.Abs(offsetY) < inScrollTouchSlop);
                    break;
                case MotionEventActions.Up:
                    Parent?.RequestDisallowInterceptTouchEvent(false);
                    float upX = e.GetX();
                    // True when the finger is released to the left of where it went down.
                    IsScrollToLeft = upX < _initialX;
                    System.Console.WriteLine("----------------- Touch UP"); 
                    if (_isClicked)
                    {
                        ClickNumberSelect?.Invoke(upX);
                    }
                    else {
                        CheckScrollFinish?.Invoke(IsScrollToLeft);
                    }
                    break;
                // Cancel hands the gesture back to the parent and raises no event.
                case MotionEventActions.Cancel:
                    Parent?.RequestDisallowInterceptTouchEvent(false);
                    break;
                default:
                    break;
            }
            return base.OnTouchEvent(e);
        }

        public delegate void DragFinish(bool IsScrollToLeft);

        /// <summary>
        /// Starts the base animated scroll and also moves ScrollX by dx straight away.
        /// </summary>
        public void SmoothScrollBy(int dx, int dy)
        {
            base.SmoothScrollBy(dx, dy);
            ScrollX += dx;
        }

        public event EventHandler ScrollChanged;
        /// <summary>
        /// Raises ScrollChanged with the arguments it is given; subclasses can override it.
        /// </summary>
        protected virtual void OnScrollStateChanged(EventArgs e)
        {
            ScrollChanged?.Invoke(this, e);
        }
    }

}
