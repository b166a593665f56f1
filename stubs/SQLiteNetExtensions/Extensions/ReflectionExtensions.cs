// Stand-in for SQLiteNetExtensions.Extensions.ReflectionExtensions: finds relationship properties, foreign keys and
// primary keys of the entity types, and serializes TextBlob properties with Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    internal static class ReflectionExtensions
    {
        public static IEnumerable<PropertyInfo> GetRelationshipProperties(this Type type)
            => type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.GetCustomAttribute<RelationshipAttribute>(true) != null);

        public static RelationshipAttribute GetRelationship(this PropertyInfo property)
            => property.GetCustomAttribute<RelationshipAttribute>(true);

        /// <summary>The element type of a to-many property, or the property type itself.</summary>
        public static Type GetEntityType(this PropertyInfo property, out bool isToMany)
        {
            var type = property.PropertyType;
            isToMany = false;
            if (type.IsArray)
            {
                isToMany = true;
                return type.GetElementType();
            }

            if (type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type) && type.IsGenericType)
            {
                isToMany = true;
                return type.GetGenericArguments()[0];
            }

            return type;
        }

        public static PropertyInfo GetPrimaryKey(this Type type)
            => type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>(true) != null);

        /// <summary>A property of <paramref name="type"/> marked [ForeignKey] to <paramref name="foreignType"/> (or named).</summary>
        public static PropertyInfo GetForeignKeyTo(this Type type, Type foreignType, string explicitName)
        {
            if (!string.IsNullOrEmpty(explicitName))
                return type.GetProperty(explicitName);

            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(p =>
                {
                    var attribute = p.GetCustomAttribute<ForeignKeyAttribute>(true);
                    return attribute != null && attribute.ForeignType.IsAssignableFrom(foreignType);
                });
        }

        /// <summary>For a OneToOne: the foreign key in the origin type, or null when it sits in the destination.</summary>
        public static PropertyInfo GetOwnForeignKey(this PropertyInfo relationshipProperty)
        {
            var entityType = relationshipProperty.GetEntityType(out _);
            var relationship = relationshipProperty.GetRelationship();
            return relationshipProperty.DeclaringType.GetForeignKeyTo(entityType, relationship.ForeignKey);
        }

        /// <summary>The foreign key in the destination type that points back to the origin type.</summary>
        public static PropertyInfo GetInverseForeignKey(this PropertyInfo relationshipProperty, Type originType)
        {
            var entityType = relationshipProperty.GetEntityType(out _);
            var relationship = relationshipProperty.GetRelationship();
            return entityType.GetForeignKeyTo(originType, relationship.InverseForeignKey);
        }

        public static void SerializeTextBlob(object element, PropertyInfo relationshipProperty)
        {
            var attribute = (TextBlobAttribute)relationshipProperty.GetRelationship();
            var textProperty = element.GetType().GetProperty(attribute.TextProperty);
            var value = relationshipProperty.GetValue(element);
            // This stub always uses Newtonsoft.Json, unlike SQLite-Net Extensions, where
            // TextBlobOperations can set another serializer and JSON is only the default.
            textProperty.SetValue(element, value == null ? null : JsonConvert.SerializeObject(value));
        }

        public static void DeserializeTextBlob(object element, PropertyInfo relationshipProperty)
        {
            var attribute = (TextBlobAttribute)relationshipProperty.GetRelationship();
            var textProperty = element.GetType().GetProperty(attribute.TextProperty);
            var text = (string)textProperty.GetValue(element);
            relationshipProperty.SetValue(element, text == null ? null : JsonConvert.DeserializeObject(text, relationshipProperty.PropertyType));
        }

        /// <summary>Builds a value for a to-many property (List, array or other collection) from loaded children.</summary>
        public static object CreateCollection(PropertyInfo property, Type entityType, IList<object> children)
        {
            var propertyType = property.PropertyType;
            if (propertyType.IsArray)
            {
                var array = Array.CreateInstance(entityType, children.Count);
                for (var i = 0; i < children.Count; i++)
                {
                    array.SetValue(children[i], i);
                }

                return array;
            }

            var listType = typeof(List<>).MakeGenericType(entityType);
            var collection = propertyType.IsAssignableFrom(listType) ? (IList)Activator.CreateInstance(listType) : (IList)Activator.CreateInstance(propertyType);
            foreach (var child in children)
            {
                collection.Add(child);
            }

            return collection;
        }

        public static IEnumerable<object> AsObjects(object value)
        {
            if (value == null)
                return Enumerable.Empty<object>();

            if (value is IEnumerable enumerable && !(value is string))
                return enumerable.Cast<object>().Where(o => o != null);

            return new[] { value };
        }
    }
}
