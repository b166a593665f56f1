// Stand-in for org.xmlpull.v1.XmlPullParser (the code imports this namespace; no member is called).
namespace Org.Xmlpull.V1
{
    public interface IXmlPullParser { }
}
