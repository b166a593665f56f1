// Stand-in for Xamarin's Android.Content.FileCreationMode.
namespace Android.Content
{
    [System.Flags]
    public enum FileCreationMode
    {
        Private = 0,
        WorldReadable = 1,
        WorldWriteable = 2,
        Append = 32768,
        MultiProcess = 4
    }
}
