// Stand-in for android.net.sip.SipManager (the code imports this namespace; no member is called).
namespace Android.Net.Sip
{
    public class SipManager { }
}
