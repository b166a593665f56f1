/*
 * Fragments declare their transition: no slide, slide from right, or from bottom.
 */
namespace Express.Droid.Fragments.Interfaces
{
    internal interface IAnimatedFragment
    {
        FragmentAnimation Animation { get; }
    }

    public enum FragmentAnimation
    {
        NoSlide,
        SlideFromRight,
        SlideFromBottom
    }
}
