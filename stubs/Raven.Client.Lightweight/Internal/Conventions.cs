// Part of the RavenDB client stand-in: how document keys are made from entities. The callers build
// keys as "{camel-cased plural type name}/{Id}" (e.g. "products/42", "searchRecords/{guid}",
// "definitions/{guid}"); an entity with a string Id is stored under that string.
using System;
using System.Globalization;
using System.Reflection;

namespace Raven.Client.Internal
{
    internal static class Conventions
    {
        public static string TypeTag(Type type)
        {
            return Pluralize(type.Name);
        }

        public static string KeyPrefix(Type type)
        {
            var tag = TypeTag(type);
            return char.ToLowerInvariant(tag[0]) + tag.Substring(1);
        }

        public static string KeyFor(Type type, object id)
        {
            return KeyPrefix(type) + "/" + Convert.ToString(id, CultureInfo.InvariantCulture);
        }

        static string Pluralize(string name)
        {
            if (name.EndsWith("y", StringComparison.Ordinal) && name.Length > 1 && "aeiou".IndexOf(name[name.Length - 2]) < 0)
                return name.Substring(0, name.Length - 1) + "ies";
            if (name.EndsWith("s", StringComparison.Ordinal) || name.EndsWith("x", StringComparison.Ordinal) ||
                name.EndsWith("z", StringComparison.Ordinal) || name.EndsWith("ch", StringComparison.Ordinal) ||
                name.EndsWith("sh", StringComparison.Ordinal))
                return name + "es";
            return name + "s";
        }

        static PropertyInfo IdProperty(Type type)
        {
            return type.GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        /// <summary>
        /// The key of an entity from its Id, or null when its Id is not set.
        /// </summary>
        public static string ExistingKey(object entity)
        {
            var type = entity.GetType();
            var property = IdProperty(type);
            if (property == null)
                return null;

            var id = property.GetValue(entity, null);
            if (id == null)
                return null;
            if (id is string)
                return ((string)id).Length == 0 ? null : (string)id;
            if (id is Guid)
                return (Guid)id == Guid.Empty ? null : KeyFor(type, id);
            if (IsIntegral(id))
                return Convert.ToInt64(id, CultureInfo.InvariantCulture) == 0 ? null : KeyFor(type, id);
            return KeyFor(type, id);
        }

        /// <summary>
        /// The key of an entity; an unset Id is filled in (next number, new Guid or "prefix/n").
        /// </summary>
        public static string KeyFor(object entity, InMemoryDatabase database)
        {
            var key = ExistingKey(entity);
            if (key != null)
                return key;

            var type = entity.GetType();
            var property = IdProperty(type);
            var prefix = KeyPrefix(type);
            if (property == null)
                return prefix + "/" + database.NextIdentity(prefix);

            var propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            object id;
            if (propertyType == typeof(Guid))
                id = Guid.NewGuid();
            else if (propertyType == typeof(string))
                id = prefix + "/" + database.NextIdentity(prefix);
            else
                id = Convert.ChangeType(database.NextIdentity(prefix), propertyType, CultureInfo.InvariantCulture);

            if (property.CanWrite)
                property.SetValue(entity, id, null);

            return id is string ? (string)id : KeyFor(type, id);
        }

        static bool IsIntegral(object value)
        {
            return value is int || value is long || value is short || value is byte || value is uint || value is ulong || value is ushort;
        }
    }
}
