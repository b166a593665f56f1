// Stand-in for MvvmCross.Plugin.Messenger.MvxReference (MvvmCross 6.x Messenger plugin).
namespace MvvmCross.Plugin.Messenger
{
    public enum MvxReference
    {
        Weak,
        Strong
    }
}
