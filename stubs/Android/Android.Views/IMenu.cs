// Stand-in for android.view.Menu.
namespace Android.Views
{
    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(string title);
        IMenuItem Add(int titleRes);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
        ISubMenu AddSubMenu(string title);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
        void Clear();
        void RemoveItem(int id);
        void SetGroupVisible(int group, bool visible);
        void SetGroupEnabled(int group, bool enabled);
        void SetGroupCheckable(int group, bool checkable, bool exclusive);
        bool HasVisibleItems { get; }
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
        ISubMenu SetHeaderTitle(string title);
    }

    public static class Menu
    {
        public const int None = 0;
        public const int First = 1;
    }
}
