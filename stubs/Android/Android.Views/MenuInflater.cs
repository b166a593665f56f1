// Stand-in for android.view.MenuInflater: reads Resources/menu/<name>.xml into the menu.
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;
        public MenuInflater(Context context) { this.context = context; }

        public void Inflate(int menuRes, IMenu menu)
        {
            var asm = context.GetType().Assembly;
            var name = ResourceTable.GetName("Menu", menuRes, asm) ?? throw new Android.Content.Res.Resources.NotFoundException("Menu resource #0x" + menuRes.ToString("x"));
            var file = ResourceTable.FindFile("menu", name, asm) ?? throw new Android.Content.Res.Resources.NotFoundException("Resources/menu/" + name + ".xml not found");
            // Only this stub's MenuImpl works here, since any other IMenu fails the cast; Android
            // fills any Menu it is given.
            Fill(ResourceTable.LoadXml(file).Root, (MenuImpl)menu, 0, asm);
        }

        void Fill(XElement el, MenuImpl menu, int group, System.Reflection.Assembly asm)
        {
            XName A(string n) => XName.Get(n, LayoutInflater.AndroidNs);
            foreach (var c in el.Elements())
            {
                if (c.Name.LocalName == "group")
                {
                    var gid = (string)c.Attribute(A("id"));
                    Fill(c, menu, gid == null ? 0 : ResourceTable.GetId("Id", gid.Substring(gid.IndexOf('/') + 1), asm), asm);
                    continue;
                }
                if (c.Name.LocalName != "item") continue;
                var id = (string)c.Attribute(A("id"));
                int.TryParse((string)c.Attribute(A("orderInCategory")), out var order);
                var title = ResourceTable.Resolve((string)c.Attribute(A("title")), asm);
                var item = (MenuItemImpl)menu.Add(group, id == null ? 0 : ResourceTable.GetId("Id", id.Substring(id.IndexOf('/') + 1), asm), order, title);
                // Of an item's attributes only id, orderInCategory, title, visible, enabled,
                // checkable and checked are read. Android also applies icon, showAsAction and
                // others, which this stub ignores.
                if ((string)c.Attribute(A("visible")) == "false") item.SetVisible(false);
                if ((string)c.Attribute(A("enabled")) == "false") item.SetEnabled(false);
                if ((string)c.Attribute(A("checkable")) == "true") item.SetCheckable(true);
                if ((string)c.Attribute(A("checked")) == "true") item.SetChecked(true);
                var sub = c.Element("menu");
                if (sub != null)
                {
                    var sm = new MenuImpl(context) { Item = item };
                    item.Sub = sm;
                    Fill(sub, sm, 0, asm);
                }
            }
        }
    }
}
