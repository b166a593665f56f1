// Stand-in for android.print.PrintAttributes (media size in mils).
namespace Android.Print
{
    public sealed class PrintAttributes : Java.Lang.Object
    {
        readonly MediaSize mediaSize;
        public PrintAttributes(MediaSize mediaSize) { this.mediaSize = mediaSize; }
        public MediaSize GetMediaSize() => mediaSize;

        public sealed class MediaSize : Java.Lang.Object
        {
            /// <summary>
            /// Unchecked here; Android throws for an empty id or label, or a size that is not
            /// positive.
            /// </summary>
            public MediaSize(string id, string label, int widthMils, int heightMils) { Id = id; WidthMils = widthMils; HeightMils = heightMils; }
            public string Id { get; }
            public int WidthMils { get; }
            public int HeightMils { get; }
        }
    }
}
