// Stand-in for java.lang.annotation.Annotation (no member is used; the namespace is named in usings).
namespace Java.Lang.Annotation
{
    public interface IAnnotation
    {
    }
}
