// Stand-in for android.content.ClipData: a label and items of text.
using System.Collections.Generic;

namespace Android.Content
{
    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> items = new List<Item>();
        public ClipData(ClipDescription description, Item item) { Description = description; items.Add(item); }
        public ClipDescription Description { get; }
        public int ItemCount => items.Count;
        public Item GetItemAt(int index) => items[index];
        public static ClipData NewPlainText(string label, string text) => new ClipData(new ClipDescription(label, new[] { "text/plain" }), new Item(text));

        public class Item : Java.Lang.Object
        {
            public Item(string text) { Text = text; }
            public string Text { get; }
        }
    }
}
