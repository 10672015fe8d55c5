// Stand-in for SubSonic 3's column attributes (SubSonic.Schema): they describe an entity property's column
// where the table is read from the entity type.
using System;
using System.Data;

namespace SubSonic.Schema
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SubSonicPrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SubSonicColumnNameAttribute : Attribute
    {
        public SubSonicColumnNameAttribute(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SubSonicDataTypeAttribute : Attribute
    {
        public SubSonicDataTypeAttribute(DbType dbType)
        {
            DbType = dbType;
        }

        public SubSonicDataTypeAttribute(DbType dbType, int precision, int scale) : this(dbType)
        {
            Precision = precision;
            Scale = scale;
        }

        public DbType DbType { get; private set; }
        public int Precision { get; private set; }
        public int Scale { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SubSonicForeignKeyAttribute : Attribute
    {
        public SubSonicForeignKeyAttribute(Type relatedType, string relatedColumn)
        {
            RelatedType = relatedType;
            RelatedColumn = relatedColumn;
        }

        public Type RelatedType { get; private set; }
        public string RelatedColumn { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SubSonicColumnOrdinalAttribute : Attribute
    {
        public SubSonicColumnOrdinalAttribute(int ordinal)
        {
            Ordinal = ordinal;
        }

        public int Ordinal { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SubSonicNullStringAttribute : Attribute
    {
        public SubSonicNullStringAttribute()
        {
        }

        public SubSonicNullStringAttribute(string nullString)
        {
            NullString = nullString;
        }

        public string NullString { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SubSonicLongStringAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SubSonicDefaultSettingAttribute : Attribute
    {
        public SubSonicDefaultSettingAttribute()
        {
        }

        public SubSonicDefaultSettingAttribute(string defaultValue, bool isComputed)
        {
            DefaultValue = defaultValue;
            IsComputed = isComputed;
        }

        public string DefaultValue { get; set; }
        public bool IsComputed { get; set; }
    }
}

namespace SubSonic.SqlGeneration.Schema
{
    /// <summary>The table an entity type is stored in, where its name differs from the type's name.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SubSonicTableNameOverrideAttribute : Attribute
    {
        public SubSonicTableNameOverrideAttribute(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; private set; }
    }
}
