/*
 * Compound view that inflates a layout holding a progress bar and a caption into itself and
 * exposes the caption as a string property. Every constructor calls one initializer. It inflates
 * the layout, caches the child views and, when the view is built from a layout file, sets the
 * caption from an XML attribute.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Torlalor.Mobile.Droid;

namespace Torlalor.Mobile
{
    class IndeterminateProgressWithText : LinearLayout
    {
        private ProgressBar _progressBar;
        private TextView _text;

        public IndeterminateProgressWithText(Context context)
                : base(context)
        {
            Initialize(context, null);
        }

        public IndeterminateProgressWithText(Context context, IAttributeSet attrs)
                : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        public IndeterminateProgressWithText(Context context, IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
        {
            Initialize(context, attrs);
        }

        private void Initialize(Context context, IAttributeSet attrs)
        {
            // Inflation must come before the FindViewById calls, since the child views exist only
            // once the layout is attached to this view.
            Android.Views.View.Inflate(this.Context, Resource.Layout.IndeterminateProgressWithText, this);

            _progressBar = FindViewById<ProgressBar>(Resource.Id.progress_bar);
            _text = FindViewById<TextView>(Resource.Id.tv_progress_bar_text);


            // Instances created in code pass null attrs, so the caption is left as the inflated
            // layout defines it.
            if (context != null && attrs != null)
            {
                Android.Content.Res.TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.IndeterminateProgressWithText);
                _text.Text = a.GetString(Resource.Styleable.IndeterminateProgressWithText_text);
            }
        }

        public String Text
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }
        
    }
}
