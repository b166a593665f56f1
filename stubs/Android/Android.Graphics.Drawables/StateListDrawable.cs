// Stand-in for android.graphics.drawable.StateListDrawable: a drawable per view state set (no drawing).
using System.Collections.Generic;

namespace Android.Graphics.Drawables
{
    public class StateListDrawable : Drawable
    {
        public List<KeyValuePair<int[], Drawable>> States { get; } = new List<KeyValuePair<int[], Drawable>>();

        public void AddState(int[] stateSet, Drawable drawable) => States.Add(new KeyValuePair<int[], Drawable>(stateSet, drawable));
    }
}
