// Stand-in for android.view.animation.AnimationSet: a group of animations run together.
using System.Collections.Generic;

namespace Android.Views.Animations
{
    public class AnimationSet : Animation
    {
        public AnimationSet(bool shareInterpolator) { ShareInterpolator = shareInterpolator; }
        public bool ShareInterpolator { get; }
        public IList<Animation> Animations { get; } = new List<Animation>();
        /// <summary>
        /// This stub only appends to the list; Android's AnimationSet also counts the added
        /// animation's timing into the set's own duration.
        /// </summary>
        public void AddAnimation(Animation a) => Animations.Add(a);
    }
}
