// Stand-in for android.view.ContextMenu.
namespace Android.Views
{
    public interface IContextMenu : IMenu
    {
        IContextMenu SetHeaderTitle(string title);
    }

    public interface IContextMenuContextMenuInfo : Android.Runtime.IJavaObject { }
}
