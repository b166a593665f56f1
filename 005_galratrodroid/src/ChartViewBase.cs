/*
 * Base for chart views. On construction it takes the app core singleton and the subclass's view
 * model, gives the model a keyed image table and turns on drawing. Property setters and
 * setDateTimeRange forward values, duration and the date range to the model. Each OnDraw has the
 * model draw through a new AndroidCanvasHelper.
 */
using System;
using System.Collections.Generic;

using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Graphics;
using galratro.domain;
using galratro.application;

namespace galratro.droid
{
    public abstract class ChartViewBase : RelativeLayout
    {
        protected AppCore core;
        protected ChartViewModelBase model;
        protected abstract ChartViewModelBase Model { get; }

        /// <summary>
        /// Each read decodes a new bitmap into a new dictionary, and Initialize reads it once.
        /// </summary>
        IDictionary<string, object> ImageResource
        {
            get
            {
                var returns = new Dictionary<string, object>();
                returns.Add("NOTE", BitmapFactory.DecodeResource(Resources, Resource.Drawable.note));
                return returns;
            }
        }

        public IList<MeasureValue> Values { set { model.Values = value; } }

        public Duration Duration { set { model.Duration = value; } }

        public ChartViewBase(Context context) : base(context) { Initialize(); }

        public ChartViewBase(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(); }

        public ChartViewBase(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Initialize(); }

        void Initialize()
        {
            core = ApplicationCore.instance;
            // Model is called from the base constructor, so the subclass getter cannot rely on
            // fields its own constructor sets.
            model = Model;
            model.Images = ImageResource;
            // Without this flag the RelativeLayout would never call OnDraw.
            SetWillNotDraw(false);
        }

        public void setDateTimeRange(DateTime begin, DateTime end)
        {
            model.Begin = begin;
            model.End = end;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            model.draw(new AndroidCanvasHelper(canvas));
        }
    }
}
