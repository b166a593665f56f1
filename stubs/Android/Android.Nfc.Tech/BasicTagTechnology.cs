// Stand-in for android.nfc.tech.BasicTagTechnology: connect/close and raw exchange with the tag.
using Android.Nfc;

namespace Android.Nfc.Tech
{
    public abstract class BasicTagTechnology : Java.Lang.Object
    {
        protected BasicTagTechnology(Tag tag) { Tag = tag; }
        public Tag Tag { get; }
        public bool IsConnected { get; private set; }
        public int Timeout { get; set; } = 618;
        public int MaxTransceiveLength => 253;

        public void Connect()
        {
            if (Tag.Lost) throw new TagLostException();
            IsConnected = true;
        }
        public void Close() => IsConnected = false;

        protected void Check()
        {
            if (!IsConnected) throw new Java.Lang.IllegalStateException("Call connect() first!");
            if (Tag.Lost) throw new TagLostException();
        }

        public byte[] Transceive(byte[] data)
        {
            Check();
            var h = Tag.TransceiveHandler ?? throw new Java.IO.IOException("Transceive failed");
            return h(data);
        }
    }
}
