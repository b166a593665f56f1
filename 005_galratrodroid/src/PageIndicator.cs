/*
 * Custom LinearLayout that keeps a PageIndicatorViewModel holding a page count and current index,
 * and has that model do the drawing. Init sets both values, and PageSelectedHandler can be
 * attached to a ViewPager so the index follows the selected page. Each change calls Invalidate, so
 * OnDraw passes the wrapped canvas to the model.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using galratro.application;

namespace galratro.droid
{
    /// <summary>
    /// Fixes the Java class name so layout XML can refer to this view as
    /// galratro.droid.PageIndicator.
    /// </summary>
    [global::Android.Runtime.RegisterAttribute("galratro.droid.PageIndicator")]
    public class PageIndicator : LinearLayout
    {
        protected PageIndicatorViewModel model;
        /// <summary>
        /// Exposes the private PageSelected method as a delegate so callers can subscribe it to a
        /// ViewPager event.
        /// </summary>
        public EventHandler<Android.Support.V4.View.ViewPager.PageSelectedEventArgs> PageSelectedHandler => PageSelected;
        public PageIndicator(Context context) : base(context)
        {
            Initialize();
        }

        public PageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public PageIndicator(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.Initialize();
        }

        /// <summary>
        /// All three constructors call this, so the model exists before Init or OnDraw touch it.
        /// </summary>
        private void Initialize()
        {            
            this.model = new PageIndicatorViewModel();
            // LinearLayout skips OnDraw by default; without this the model would never draw.
            this.SetWillNotDraw(false);
        }

        public void Init(int pageCount, int currIndex = 0)
        {
            this.model.PageCount = pageCount;
            this.model.CurrIndex = currIndex;
            this.Invalidate();
        }

        private void PageSelected(object sender, Android.Support.V4.View.ViewPager.PageSelectedEventArgs e)
        {
            // Position is the index of the newly selected page.
            this.model.CurrIndex = e.Position;
            this.Invalidate();
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);
            this.model.draw(new AndroidCanvasHelper(canvas));
        }
    }
}
