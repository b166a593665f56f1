// Stand-in machinery: the IMenu/IMenuItem objects handed to OnCreateOptionsMenu, navigation views and popups.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class MenuImpl : Java.Lang.Object, ISubMenu
    {
        readonly List<MenuItemImpl> items = new List<MenuItemImpl>();
        public MenuImpl(Android.Content.Context context) { Context = context; }
        public Android.Content.Context Context { get; }
        public IMenuItem Item { get; internal set; }
        public IReadOnlyList<MenuItemImpl> Items => items;

        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        public IMenuItem Add(int titleRes) => Add(0, 0, 0, Context.GetString(titleRes));
        public IMenuItem Add(int groupId, int itemId, int order, int titleRes) => Add(groupId, itemId, order, Context.GetString(titleRes));
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var i = new MenuItemImpl(this, groupId, itemId, order, title);
            // Items keep insertion order here; Android places items by their order value.
            items.Add(i);
            return i;
        }
        public ISubMenu AddSubMenu(string title) => AddSubMenu(0, 0, 0, title);
        public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
        {
            var item = (MenuItemImpl)Add(groupId, itemId, order, title);
            item.Sub = new MenuImpl(Context) { Item = item };
            return item.Sub;
        }
        public IMenuItem FindItem(int id)
        {
            foreach (var i in items)
            {
                if (i.ItemId == id) return i;
                var s = i.Sub?.FindItem(id);
                if (s != null) return s;
            }
            return null;
        }
        /// <summary>All items with sub-menu items (for the host).</summary>
        public IEnumerable<MenuItemImpl> AllItems() => items.SelectMany(i => new[] { i }.Concat(i.Sub?.AllItems() ?? Enumerable.Empty<MenuItemImpl>()));
        public IMenuItem GetItem(int index) => items[index];
        public int Size() => items.Count;
        public void Clear() => items.Clear();
        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);
        public void SetGroupVisible(int group, bool visible) { foreach (var i in items.Where(i => i.GroupId == group)) i.SetVisible(visible); }
        public void SetGroupEnabled(int group, bool enabled) { foreach (var i in items.Where(i => i.GroupId == group)) i.SetEnabled(enabled); }
        /// <summary>
        /// The exclusive flag is ignored here, so group items are never made mutually exclusive as
        /// in Android.
        /// </summary>
        public void SetGroupCheckable(int group, bool checkable, bool exclusive) { foreach (var i in items.Where(i => i.GroupId == group)) i.SetCheckable(checkable); }
        public bool HasVisibleItems => items.Any(i => i.IsVisible);
        /// <summary>
        /// The title is ignored and no header is set, unlike Android.
        /// </summary>
        public ISubMenu SetHeaderTitle(string title) => this;
    }

    public class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        readonly MenuImpl menu;
        string title;
        public MenuItemImpl(MenuImpl menu, int groupId, int itemId, int order, string title)
        {
            this.menu = menu; GroupId = groupId; ItemId = itemId; Order = order; this.title = title;
        }
        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public string Title => title;
        public Java.Lang.ICharSequence TitleFormatted => title == null ? null : new Java.Lang.String(title);
        public IMenuItem SetTitle(string t) { title = t; return this; }
        public IMenuItem SetTitle(int t) { title = menu.Context.GetString(t); return this; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public bool IsChecked { get; private set; }
        public bool IsCheckable { get; private set; }
        public IMenuItem SetVisible(bool v) { IsVisible = v; return this; }
        public IMenuItem SetEnabled(bool v) { IsEnabled = v; return this; }
        public IMenuItem SetChecked(bool v) { IsChecked = v; return this; }
        public IMenuItem SetCheckable(bool v) { IsCheckable = v; return this; }
        public Drawable Icon { get; private set; }
        public IMenuItem SetIcon(int iconRes) { Icon = new Drawable { ResourceName = Android.Runtime.ResourceTable.GetName("Drawable", iconRes) }; return this; }
        public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
        /// <summary>
        /// The action flags are discarded in this stub; Android keeps them to place the item.
        /// </summary>
        public IMenuItem SetShowAsAction(ShowAsAction a) => this;
        public View ActionView { get; private set; }
        public IMenuItem SetActionView(View view) { ActionView = view; return this; }
        public IMenuItemOnMenuItemClickListener ClickListener { get; private set; }
        public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener l) { ClickListener = l; return this; }
        internal MenuImpl Sub { get; set; }
        public bool HasSubMenu => Sub != null;
        public ISubMenu SubMenu => Sub;
        public override string ToString() => title;
    }
}
