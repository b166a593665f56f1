// Stand-in for android.print.PrintDocumentAdapter (the base of a printable document; no print service here).
namespace Android.Print
{
    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public virtual void OnStart() { }
        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, Android.OS.CancellationSignal cancellationSignal, LayoutResultCallback callback, Android.OS.Bundle extras);
        public abstract void OnWrite(PageRange[] pages, Android.OS.ParcelFileDescriptor destination, Android.OS.CancellationSignal cancellationSignal, WriteResultCallback callback);
        public virtual void OnFinish() { }
    }
}
