// Stand-in machinery: an IAttributeSet over an element of a layout file.
using System.Linq;
using System.Xml.Linq;

namespace Android.Util
{
    public class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        public XmlAttributeSet(XElement element) { Element = element; }
        public XElement Element { get; }
        XAttribute[] Attrs => Element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        public int AttributeCount => Attrs.Length;
        public string GetAttributeName(int index) => Attrs[index].Name.LocalName;
        public string GetAttributeValue(int index) => Attrs[index].Value;
        XAttribute Find(string ns, string name) =>
            Element.Attributes().FirstOrDefault(a => a.Name.LocalName == name && (ns == null || a.Name.NamespaceName == ns));
        public string GetAttributeValue(string namespaceUri, string name) => Find(namespaceUri, name)?.Value;
        public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
        {
            var v = GetAttributeValue(namespaceUri, attribute);
            if (v == null || !v.StartsWith("@") || !v.Contains("/")) return defaultValue;
            var kind = v.Substring(1, v.IndexOf('/') - 1).TrimStart('+');
            return Android.Runtime.ResourceTable.GetId(char.ToUpperInvariant(kind[0]) + kind.Substring(1), v.Substring(v.IndexOf('/') + 1), null, false);
        }
        /// <summary>
        /// A value of 1 gives defaultValue here, while Android reads it as true.
        /// </summary>
        public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue) =>
            bool.TryParse(GetAttributeValue(namespaceUri, attribute), out var b) ? b : defaultValue;
        /// <summary>
        /// Only decimal text parses; Android also reads hex such as 0x1F, which gives defaultValue
        /// here.
        /// </summary>
        public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue) =>
            int.TryParse(GetAttributeValue(namespaceUri, attribute), out var i) ? i : defaultValue;
        public int IdAttributeResourceValue(int defaultValue) => GetAttributeResourceValue(null, "id", defaultValue);
    }
}
