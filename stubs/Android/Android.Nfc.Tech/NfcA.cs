// Stand-in for android.nfc.tech.NfcA (raw exchange with the tag; see BasicTagTechnology).
using System.Linq;
using Android.Nfc;

namespace Android.Nfc.Tech
{
    public sealed class NfcA : BasicTagTechnology
    {
        public const string TechName = "android.nfc.tech.NfcA";
        NfcA(Tag tag) : base(tag) { }
        public static NfcA Get(Tag tag) => tag != null && tag.GetTechList().Contains(TechName) ? new NfcA(tag) : null;
    }
}
