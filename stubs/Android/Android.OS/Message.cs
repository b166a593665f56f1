// Stand-in for android.os.Message.
namespace Android.OS
{
    /// <summary>
    /// Unlike Android's Message, this has no Arg1, Arg2 or Obtain.
    /// </summary>
    public sealed class Message : Java.Lang.Object
    {
        public int What { get; set; }
        public Java.Lang.Object Obj { get; set; }
        public Handler Target { get; set; }
        public Bundle Data { get; set; } = new Bundle();
    }
}
