// Stand-in for android.view.MenuItem.
using System;

namespace Android.Views
{
    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int title);
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsChecked { get; }
        bool IsCheckable { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
        IMenuItem SetActionView(View view);
        IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);
        View ActionView { get; }
        bool HasSubMenu { get; }
        ISubMenu SubMenu { get; }
        Android.Graphics.Drawables.Drawable Icon { get; }
    }

    public static class MenuItemExtensions
    {
        public static string TitleText(this IMenuItem item) => item.TitleFormatted?.ToString();
    }

    public interface IMenuItemOnMenuItemClickListener : Android.Runtime.IJavaObject
    {
        bool OnMenuItemClick(IMenuItem item);
    }

    [Flags]
    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }
}
