// Stand-in for android.text.style.URLSpan: a link; a tap sends a view intent for its URL.
namespace Android.Text.Style
{
    public class URLSpan : ClickableSpan
    {
        public URLSpan(string url) { URL = url; }
        public string URL { get; }

        public override void OnClick(Android.Views.View widget)
        {
            widget.Context.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(URL)));
        }
    }
}
