// Stand-in for SQLiteNetExtensions.Extensions.WriteOperations: inserts/updates rows with their relationships
// (TextBlob text written, foreign keys set from related rows and written into child rows) and deletes rows, on
// request together with their cascade-delete children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class WriteOperations
    {
        public static void UpdateWithChildren(this SQLiteConnection conn, object element)
        {
            RefreshForeignKeys(element);
            conn.Update(element);
            UpdateInverseForeignKeys(conn, element);
        }

        public static void InsertWithChildren(this SQLiteConnection conn, object element, bool recursive = false)
            => InsertWithChildrenRecursive(conn, element, false, recursive, new HashSet<object>());

        public static void InsertOrReplaceWithChildren(this SQLiteConnection conn, object element, bool recursive = false)
            => InsertWithChildrenRecursive(conn, element, true, recursive, new HashSet<object>());

        public static void InsertAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            var objectCache = new HashSet<object>();
            foreach (var element in elements.Cast<object>().ToList())
            {
                InsertWithChildrenRecursive(conn, element, false, recursive, objectCache);
            }
        }

        public static void InsertOrReplaceAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            var objectCache = new HashSet<object>();
            foreach (var element in elements.Cast<object>().ToList())
            {
                InsertWithChildrenRecursive(conn, element, true, recursive, objectCache);
            }
        }

        public static void Delete(this SQLiteConnection conn, object element, bool recursive = false)
        {
            conn.DeleteAll(new[] { element }, recursive);
        }

        public static void DeleteAll(this SQLiteConnection conn, IEnumerable objects, bool recursive = false)
        {
            var toDelete = new List<object>();
            var seen = new HashSet<object>();
            foreach (var element in objects.Cast<object>().ToList())
            {
                CollectForDelete(element, recursive, toDelete, seen);
            }

            foreach (var group in toDelete.GroupBy(o => o.GetType()))
            {
                var mapping = conn.GetMapping(group.Key);
                var keys = group.Select(o => mapping.PK.GetValue(o)).ToArray();
                foreach (var chunk in Chunk(keys, 500))
                {
                    var placeholders = string.Join(",", chunk.Select(_ => "?"));
                    conn.Execute($"DELETE FROM [{mapping.TableName}] WHERE [{mapping.PK.Name}] IN ({placeholders})", chunk);
                }
            }
        }

        private static void InsertWithChildrenRecursive(SQLiteConnection conn, object element, bool replace, bool recursive, HashSet<object> objectCache)
        {
            if (element == null || !objectCache.Add(element))
                return;

            RefreshForeignKeys(element);
            // as the library does, only a row whose auto-increment key is set is replaced; one still at 0 is inserted
            var mapping = conn.GetMapping(element.GetType());
            if (replace && (!mapping.HasAutoIncPK || Convert.ToInt64(mapping.PK.GetValue(element)) != 0))
                conn.InsertOrReplace(element);
            else
                conn.Insert(element);

            if (recursive)
            {
                foreach (var relationshipProperty in element.GetType().GetRelationshipProperties())
                {
                    var relationship = relationshipProperty.GetRelationship();
                    if (relationship is TextBlobAttribute || relationship.ReadOnly || !relationship.IsCascadeInsert)
                        continue;

                    foreach (var child in ReflectionExtensions.AsObjects(relationshipProperty.GetValue(element)).ToList())
                    {
                        InsertWithChildrenRecursive(conn, child, replace, true, objectCache);
                    }
                }
            }

            conn.UpdateWithChildren(element);
        }

        /// <summary>Writes TextBlob text and sets own foreign keys (OneToOne) from the related rows' primary keys.</summary>
        private static void RefreshForeignKeys(object element)
        {
            foreach (var relationshipProperty in element.GetType().GetRelationshipProperties())
            {
                var relationship = relationshipProperty.GetRelationship();
                if (relationship is TextBlobAttribute)
                {
                    ReflectionExtensions.SerializeTextBlob(element, relationshipProperty);
                    continue;
                }

                // ManyToOne relationships are skipped here, so their own foreign key is not filled
                // in from the related row's primary key, unlike SQLiteNetExtensions, which sets it
                // for ManyToOne as well as OneToOne.
                if (relationship is OneToOneAttribute && !relationship.ReadOnly)
                {
                    var foreignKey = relationshipProperty.GetOwnForeignKey();
                    if (foreignKey == null)
                        continue;

                    var related = relationshipProperty.GetValue(element);
                    var primaryKey = relationshipProperty.PropertyType.GetPrimaryKey();
                    foreignKey.SetValue(element, related == null ? null : primaryKey?.GetValue(related));
                }
            }
        }

        /// <summary>Points the children's foreign keys at this row, in memory and in the database.</summary>
        private static void UpdateInverseForeignKeys(SQLiteConnection conn, object element)
        {
            var originType = element.GetType();
            foreach (var relationshipProperty in originType.GetRelationshipProperties())
            {
                var relationship = relationshipProperty.GetRelationship();
                if (relationship is TextBlobAttribute || relationship.ReadOnly)
                    continue;

                var isOneToMany = relationship is OneToManyAttribute;
                // ManyToMany relationships fall through to continue, so no intermediate-table rows
                // are ever written, unlike SQLiteNetExtensions, whose UpdateWithChildren also
                // rewrites the ManyToMany link table.
                if (!isOneToMany && !(relationship is OneToOneAttribute && relationshipProperty.GetOwnForeignKey() == null))
                    continue;

                var inverseKey = relationshipProperty.GetInverseForeignKey(originType);
                if (inverseKey == null)
                    continue;

                var entityType = relationshipProperty.GetEntityType(out _);
                var entityMapping = conn.GetMapping(entityType);
                var primaryKey = conn.GetMapping(originType).PK.GetValue(element);
                var inverseColumn = entityMapping.FindColumnWithPropertyName(inverseKey.Name).Name;

                var childKeys = new List<object>();
                foreach (var child in ReflectionExtensions.AsObjects(relationshipProperty.GetValue(element)))
                {
                    inverseKey.SetValue(child, primaryKey);
                    childKeys.Add(entityMapping.PK.GetValue(child));
                }

                // Rows that pointed here and are no longer children lose the link.
                var notIn = childKeys.Count == 0 ? string.Empty : $" AND [{entityMapping.PK.Name}] NOT IN ({string.Join(",", childKeys.Select(_ => "?"))})";
                conn.Execute($"UPDATE [{entityMapping.TableName}] SET [{inverseColumn}] = NULL WHERE [{inverseColumn}] = ?{notIn}",
                    new[] { primaryKey }.Concat(childKeys).ToArray());

                if (childKeys.Count > 0)
                {
                    conn.Execute($"UPDATE [{entityMapping.TableName}] SET [{inverseColumn}] = ? WHERE [{entityMapping.PK.Name}] IN ({string.Join(",", childKeys.Select(_ => "?"))})",
                        new[] { primaryKey }.Concat(childKeys).ToArray());
                }
            }
        }

        private static void CollectForDelete(object element, bool recursive, List<object> toDelete, HashSet<object> seen)
        {
            if (element == null || !seen.Add(element))
                return;

            toDelete.Add(element);
            if (!recursive)
                return;

            foreach (var relationshipProperty in element.GetType().GetRelationshipProperties())
            {
                var relationship = relationshipProperty.GetRelationship();
                if (relationship is TextBlobAttribute || !relationship.IsCascadeDelete)
                    continue;

                foreach (var child in ReflectionExtensions.AsObjects(relationshipProperty.GetValue(element)).ToList())
                {
                    CollectForDelete(child, true, toDelete, seen);
                }
            }
        }

        private static IEnumerable<object[]> Chunk(object[] keys, int size)
        {
            for (var i = 0; i < keys.Length; i += size)
            {
                yield return keys.Skip(i).Take(size).ToArray();
            }
        }
    }
}
