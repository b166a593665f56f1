// Stand-in for android.text.method.TransformationMethod: how a TextView shows its text (e.g. all caps, hidden password).
namespace Android.Text.Method
{
    public interface ITransformationMethod : Android.Runtime.IJavaObject
    {
    }
}
