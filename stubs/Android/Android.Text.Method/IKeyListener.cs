// Stand-in for android.text.method.KeyListener: what a text field accepts.
namespace Android.Text.Method
{
    public interface IKeyListener : Android.Runtime.IJavaObject
    {
        InputTypes InputType { get; }
    }
}
