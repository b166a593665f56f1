// Stand-in for SQLiteNetExtensions.Attributes.RelationshipAttribute: a property that is not a column of its own
// (it derives from sqlite-net's Ignore) but is loaded and saved by the *WithChildren operations.
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        protected RelationshipAttribute(string foreignKey, string inverseForeignKey, string inverseProperty)
        {
            ForeignKey = foreignKey;
            InverseForeignKey = inverseForeignKey;
            InverseProperty = inverseProperty;
        }

        public string ForeignKey { get; private set; }

        public string InverseForeignKey { get; private set; }

        public string InverseProperty { get; private set; }

        public virtual CascadeOperation CascadeOperations { get; set; }

        public bool ReadOnly { get; set; }

        public bool IsCascadeRead => CascadeOperations.HasFlag(CascadeOperation.CascadeRead);

        public bool IsCascadeInsert => CascadeOperations.HasFlag(CascadeOperation.CascadeInsert);

        public bool IsCascadeDelete => CascadeOperations.HasFlag(CascadeOperation.CascadeDelete);
    }
}
