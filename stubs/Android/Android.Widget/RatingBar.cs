// Stand-in for android.widget.RatingBar: holds its rating.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class RatingBar : ProgressBar
    {
        public RatingBar(Context context) : base(context) { }
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        float rating;
        public int NumStars { get; set; } = 5;
        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        public float Rating
        {
            get => rating;
            set
            {
                // No snapping to a step size here; Android rounds to its step, 0.5 by default.
                rating = Math.Max(0, Math.Min(NumStars, value));
                RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(this, rating, false));
            }
        }

        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser) { RatingBar = ratingBar; Rating = rating; FromUser = fromUser; }
            public RatingBar RatingBar { get; }
            public float Rating { get; }
            public bool FromUser { get; }
        }
    }
}
