// Stand-in for Xamarin's Android.Content.ActivityFlags (intent flags).
namespace Android.Content
{
    [System.Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        MultipleTask = 0x08000000,
        ClearTop = 0x04000000,
        ForwardResult = 0x02000000,
        PreviousIsTop = 0x01000000,
        ExcludeFromRecents = 0x00800000,
        BroughtToFront = 0x00400000,
        ResetTaskIfNeeded = 0x00200000,
        ClearWhenTaskReset = 0x00080000,
        NoAnimation = 0x00010000,
        ClearTask = 0x00008000,
        TaskOnHome = 0x00004000,
        ReorderToFront = 0x00020000,
        GrantReadUriPermission = 0x00000001,
        GrantWriteUriPermission = 0x00000002
    }
}
