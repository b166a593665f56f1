// Stand-in for android.nfc.tech.MifareUltralight: WritePage stores 4 bytes in the tag's pages; ReadPages answers
// 16 bytes (4 pages) from what is stored there (a test fills the pages / plays the device behind the tag).
using System.Linq;
using Android.Nfc;

namespace Android.Nfc.Tech
{
    public sealed class MifareUltralight : BasicTagTechnology
    {
        public const string TechName = "android.nfc.tech.MifareUltralight";
        public const int PageSize = 4;

        MifareUltralight(Tag tag) : base(tag) { }

        public static MifareUltralight Get(Tag tag) => tag != null && tag.GetTechList().Contains(TechName) ? new MifareUltralight(tag) : null;

        public MifareUltralightType Type => MifareUltralightType.Ultralight;

        public byte[] ReadPages(int pageOffset)
        {
            Check();
            var r = new byte[16];
            lock (Tag.Pages)
                for (int i = 0; i < 4; i++)
                    if (Tag.Pages.TryGetValue((pageOffset + i) & 0xff, out var p)) System.Array.Copy(p, 0, r, i * 4, 4);
            Tag.OnPagesRead(pageOffset);
            return r;
        }

        public void WritePage(int pageOffset, byte[] data)
        {
            Check();
            var p = new byte[4];
            System.Array.Copy(data, p, System.Math.Min(4, data.Length));
            lock (Tag.Pages) Tag.Pages[pageOffset & 0xff] = p;
            Tag.OnPageWritten(pageOffset & 0xff, p);
        }
    }

    public enum MifareUltralightType { Unknown = -1, Ultralight = 1, UltralightC = 2 }
}
