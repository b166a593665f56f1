// Stand-in for android.nfc.Tag: a tag that a test hands to the NFC adapter. It holds the chip's pages
// (4 bytes each); a test may watch writes/reads (PageWritten/PagesRead) to play the device behind the tag.
using System;
using System.Collections.Generic;

namespace Android.Nfc
{
    public sealed class Tag : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly byte[] id;
        readonly string[] techList;

        public Tag(byte[] id, params string[] techList) { this.id = id; this.techList = techList; }

        public byte[] GetId() => id;
        public string[] GetTechList() => techList;
        public bool Lost { get; set; }

        /// <summary>The chip's memory: page number → 4 bytes.</summary>
        public readonly Dictionary<int, byte[]> Pages = new Dictionary<int, byte[]>();
        /// <summary>Raised after a page is written (page, 4 bytes).</summary>
        public event Action<int, byte[]> PageWritten;
        /// <summary>Raised after ReadPages (first page read).</summary>
        public event Action<int> PagesRead;
        /// <summary>Answers raw Transceive commands when a test plays the chip (null: the tag does not answer).</summary>
        public Func<byte[], byte[]> TransceiveHandler { get; set; }

        internal void OnPageWritten(int page, byte[] data) => PageWritten?.Invoke(page, data);
        internal void OnPagesRead(int page) => PagesRead?.Invoke(page);

        /// <summary>Puts bytes into consecutive pages starting at <paramref name="firstPage"/>.</summary>
        public void PutPages(int firstPage, byte[] data)
        {
            lock (Pages)
                for (int i = 0; i < data.Length; i += 4)
                {
                    var p = new byte[4];
                    Array.Copy(data, i, p, 0, Math.Min(4, data.Length - i));
                    Pages[firstPage + i / 4] = p;
                }
        }

        public override string ToString() => "TAG: Tech [" + string.Join(", ", techList) + "]";
    }
}
