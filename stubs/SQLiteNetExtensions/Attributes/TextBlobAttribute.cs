// Stand-in for SQLiteNetExtensions.Attributes.TextBlobAttribute: the property is stored as JSON text in the named
// string property (serialized on write, read back on every *WithChildren read).
using System;

namespace SQLiteNetExtensions.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TextBlobAttribute : RelationshipAttribute
    {
        public TextBlobAttribute(string textProperty)
            : base(null, null, null)
        {
            TextProperty = textProperty;
        }

        public string TextProperty { get; private set; }

        public override CascadeOperation CascadeOperations
        {
            get => CascadeOperation.All;
            set { }
        }
    }
}
