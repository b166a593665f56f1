// Stand-in for android.print.PrintDocumentInfo (+ Builder).
namespace Android.Print
{
    public sealed class PrintDocumentInfo : Java.Lang.Object
    {
        public string Name { get; private set; }
        public PrintContentType ContentType { get; private set; }
        public int PageCount { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly PrintDocumentInfo info = new PrintDocumentInfo();
            /// <summary>
            /// An empty name is kept; Android's Builder throws for it.
            /// </summary>
            public Builder(string name) { info.Name = name; }
            public Builder SetContentType(PrintContentType type) { info.ContentType = type; return this; }
            public Builder SetPageCount(int pageCount) { info.PageCount = pageCount; return this; }
            public PrintDocumentInfo Build() => info;
        }
    }

    public enum PrintContentType { Unknown = -1, Document = 0, Photo = 1 }
}
