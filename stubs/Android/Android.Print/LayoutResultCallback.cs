// Stand-in for android.print.PrintDocumentAdapter.LayoutResultCallback (Xamarin name): records the layout result.
namespace Android.Print
{
    public class LayoutResultCallback : Java.Lang.Object
    {
        public PrintDocumentInfo Info { get; private set; }
        public bool Changed { get; private set; }
        public string Error { get; private set; }
        public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed) { Info = info; Changed = changed; }
    }
}
