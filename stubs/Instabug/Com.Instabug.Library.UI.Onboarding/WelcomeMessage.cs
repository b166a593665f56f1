// Stand-in for com.instabug.library.ui.onboarding.WelcomeMessage.
namespace Com.Instabug.Library.UI.Onboarding
{
    public static class WelcomeMessage
    {
        public enum State { Disabled, Beta, Live }
    }
}
