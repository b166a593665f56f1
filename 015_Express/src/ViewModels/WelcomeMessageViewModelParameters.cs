/*
 * Input for the welcome screen: a title and an HTML message body.
 */
namespace Express.ViewModels
{
    public class WelcomeMessageViewModelParameters
    {
        public string WelcomeTitleText { get; set; }
        public string WelcomeMessageHtmlText { get; set; }
    }
}
