// Stand-in for android.webkit.JsResult: the page's answer to an alert()/confirm() box (confirmed or cancelled).
namespace Android.Webkit
{
    public class JsResult : Java.Lang.Object
    {
        public bool IsConfirmed { get; private set; }
        public bool IsCancelled { get; private set; }
        public void Confirm() => IsConfirmed = true;
        public void Cancel() => IsCancelled = true;
    }
}
