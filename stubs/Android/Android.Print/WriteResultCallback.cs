// Stand-in for android.print.PrintDocumentAdapter.WriteResultCallback (Xamarin name): records the write result.
namespace Android.Print
{
    public class WriteResultCallback : Java.Lang.Object
    {
        public PageRange[] Pages { get; private set; }
        public string Error { get; private set; }
        public virtual void OnWriteFinished(PageRange[] pages) => Pages = pages;
        public virtual void OnWriteFailed(string error) => Error = error;
    }
}
