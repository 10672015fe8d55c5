// Part of the SubSonic 3 stand-in: reads and writes the entity property behind each column of a table.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using SubSonic.Schema;

namespace SubSonic.Extensions
{
    internal static class EntityMap
    {
        static readonly ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>> _properties =
            new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();

        internal static PropertyInfo Property(Type type, string name)
        {
            var map = _properties.GetOrAdd(type, t =>
            {
                var d = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    if (p.GetIndexParameters().Length == 0 && !d.ContainsKey(p.Name))
                        d[p.Name] = p;
                return d;
            });
            PropertyInfo property;
            return map.TryGetValue(name, out property) ? property : null;
        }

        internal static PropertyInfo Property(Type type, IColumn column)
        {
            return Property(type, column.PropertyName) ?? Property(type, column.Name);
        }

        internal static object GetValue(object item, IColumn column)
        {
            var p = Property(item.GetType(), column);
            return p != null && p.CanRead ? p.GetValue(item, null) : null;
        }

        internal static bool HasProperty(object item, IColumn column)
        {
            var p = Property(item.GetType(), column);
            return p != null && p.CanRead;
        }

        /// <summary>Copies the reader's current row into the item: each field of a column of the table goes to
        /// the column's property (without a table, each field goes to the property of its name).</summary>
        internal static void LoadRow(IDataReader rdr, object item, ITable table)
        {
            var type = item.GetType();
            for (int i = 0; i < rdr.FieldCount; i++)
            {
                var name = rdr.GetName(i);
                var column = table != null ? table.GetColumn(name) : null;
                if (table != null && column == null)
                    continue;
                var p = column != null ? Property(type, column) : Property(type, name);
                if (p == null || !p.CanWrite)
                    continue;
                p.SetValue(item, rdr.GetValue(i).ChangeTypeTo(p.PropertyType), null);
            }
        }

        internal static void MarkLoaded(object item)
        {
            var record = item as IActiveRecord;
            if (record != null)
            {
                record.SetIsNew(false);
                record.SetIsLoaded(true);
            }
        }
    }
}
