/*
 * Contract for a fragment that can be told to refresh its button states.
 */
namespace galratro.droid
{
    public interface ISupportSetProfileFragment
    {
        void refreshButtonStatus();
    }
}
