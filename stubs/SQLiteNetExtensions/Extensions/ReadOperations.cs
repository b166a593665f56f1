// Stand-in for SQLiteNetExtensions.Extensions.ReadOperations: reads rows and fills their relationship properties
// (OneToMany children, OneToOne rows, TextBlob values); recursive reads follow cascade-read relationships further.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false)
            where T : class, new()
        {
            var elements = (filter != null ? conn.Table<T>().Where(filter) : conn.Table<T>()).ToList();
            foreach (var element in elements)
            {
                conn.GetChildren(element, recursive);
            }

            return elements;
        }

        public static T GetWithChildren<T>(this SQLiteConnection conn, object pk, bool recursive = false)
            where T : class, new()
        {
            var element = conn.Get<T>(pk);
            conn.GetChildren(element, recursive);
            return element;
        }

        private static void GetChildren(this SQLiteConnection conn, object element, bool recursive)
        {
            GetChildrenRecursive(conn, element, false, recursive, new HashSet<object>());
        }

        private static void GetChildrenRecursive(SQLiteConnection conn, object element, bool onlyCascadeChildren, bool recursionAllowed, HashSet<object> objectCache)
        {
            if (element == null || !objectCache.Add(element))
                return;

            foreach (var relationshipProperty in element.GetType().GetRelationshipProperties())
            {
                var relationship = relationshipProperty.GetRelationship();
                if (onlyCascadeChildren && !relationship.IsCascadeRead)
                    continue;

                if (relationship is TextBlobAttribute)
                {
                    ReflectionExtensions.DeserializeTextBlob(element, relationshipProperty);
                    continue;
                }

                var value = LoadRelationship(conn, element, relationshipProperty, relationship);
                relationshipProperty.SetValue(element, value);

                if (recursionAllowed && relationship.IsCascadeRead)
                {
                    foreach (var child in ReflectionExtensions.AsObjects(value))
                    {
                        GetChildrenRecursive(conn, child, true, true, objectCache);
                    }
                }
            }
        }

        private static object LoadRelationship(SQLiteConnection conn, object element, System.Reflection.PropertyInfo relationshipProperty, RelationshipAttribute relationship)
        {
            var originType = element.GetType();
            var entityType = relationshipProperty.GetEntityType(out var isToMany);
            var entityMapping = conn.GetMapping(entityType);

            if (relationship is OneToOneAttribute)
            {
                var ownForeignKey = relationshipProperty.GetOwnForeignKey();
                if (ownForeignKey != null)
                {
                    var foreignKeyValue = ownForeignKey.GetValue(element);
                    return foreignKeyValue == null ? null : conn.Find(foreignKeyValue, entityMapping);
                }

                var inverseKey = relationshipProperty.GetInverseForeignKey(originType);
                if (inverseKey == null)
                    return null;

                var originPk = conn.GetMapping(originType).PK.GetValue(element);
                return QueryByForeignKey(conn, entityMapping, inverseKey, originPk).FirstOrDefault();
            }

            if (relationship is OneToManyAttribute && isToMany)
            {
                var inverseKey = relationshipProperty.GetInverseForeignKey(originType);
                if (inverseKey == null)
                    return null;

                var originPk = conn.GetMapping(originType).PK.GetValue(element);
                var children = QueryByForeignKey(conn, entityMapping, inverseKey, originPk);
                return ReflectionExtensions.CreateCollection(relationshipProperty, entityType, children);
            }

            // ManyToOne and ManyToMany relationships keep the property's current value in this
            // stub, unlike SQLite-Net Extensions, which loads them from their tables.
            return relationshipProperty.GetValue(element);
        }

        private static List<object> QueryByForeignKey(SQLiteConnection conn, TableMapping mapping, System.Reflection.PropertyInfo foreignKey, object value)
        {
            var column = mapping.FindColumnWithPropertyName(foreignKey.Name);
            return conn.Query(mapping, $"SELECT * FROM [{mapping.TableName}] WHERE [{column.Name}] = ?", value);
        }
    }
}
