// Stand-in for android.os.CancellationSignal.
namespace Android.OS
{
    public sealed class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }
        /// <summary>
        /// Only sets the flag; Android's Cancel also runs a registered cancel listener.
        /// </summary>
        public void Cancel() => IsCanceled = true;
    }
}
