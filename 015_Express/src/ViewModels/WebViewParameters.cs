/*
 * Input for the web view: address and title, with a request code naming the class.
 */
namespace Express.ViewModels
{
    public class WebViewParameters
    {
        public static readonly string RequestCode = nameof(WebViewParameters);

        public string Url { get; set; }
        public string ViewTitle { get; set; }
    }
}
