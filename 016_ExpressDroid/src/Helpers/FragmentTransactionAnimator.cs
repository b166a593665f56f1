/*
 * Maps a FragmentAnimation value onto the four custom animations of a fragment transaction.
 */
using AndroidX.Fragment.App;
using Express.Droid.Fragments.Interfaces;

namespace Express.Droid.Helpers
{
    public static class FragmentTransactionAnimator
    {
        /// <summary>
        /// SetCustomAnimations takes enter, exit, pop enter and pop exit in that order and applies
        /// only to operations added to the transaction after this call. Any value outside the three
        /// cases leaves the transaction unchanged.
        /// </summary>
        public static void AddCustomAnimation(this FragmentTransaction transaction, FragmentAnimation animation)
        {
            switch (animation)
            {
                case FragmentAnimation.SlideFromRight:
                    transaction.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left,
                        Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
                    break;
                // Only the incoming fragment slides up, and only on pop does it slide down; the
                // other fragment's moves are empty.
                case FragmentAnimation.SlideFromBottom:
                    transaction.SetCustomAnimations(Resource.Animation.slide_up, Resource.Animation.transition_empty,
                        Resource.Animation.transition_empty, Resource.Animation.slide_down);
                    break;
                // All four slots use the empty transition, so nothing visibly moves.
                case FragmentAnimation.NoSlide:
                    transaction.SetCustomAnimations(Resource.Animation.transition_empty, Resource.Animation.transition_empty,
                        Resource.Animation.transition_empty, Resource.Animation.transition_empty);
                    break;
            }
        }
    }

}
