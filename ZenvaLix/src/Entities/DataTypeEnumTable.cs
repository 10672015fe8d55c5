/*
 * Declares the column layout of the data-type enum table for SubSonic: an auto-numbered key, a
 * required DataTypeId reference, a required Value string and a required Deleted flag. The
 * constructor builds the column list once per instance, and the four properties read entries back
 * from it by name, so the property literals and the Add literals must stay identical.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: DataTypeEnumId
/// Columns:
///     DataTypeEnumId - int
///     DataTypeId - int
///     Value - string
///     Deleted - bool
/// </summary>

	public class DataTypeEnumTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_DataTypeEnum": values that belong to a data type, each with a
		/// Deleted flag.
		/// </summary>
		public DataTypeEnumTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_DataTypeEnum", provider)
        {
         	ClassName = @"DataTypeEnum";
         	SchemaName = @"dbo";
 			
            Columns.Add(new SubSonic.Schema.DatabaseColumn("DataTypeEnumId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = true,
                IsForeignKey = true
            });

			// Only DataTypeEnumId is flagged as primary key, so nothing in this description makes
			// DataTypeId unique across rows.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("DataTypeId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			// IsNullable = false excludes only null; an empty string still meets the rule for
			// Value.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Value",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// Deleted is a non-nullable Boolean, so each row holds an explicit true or false; this
			// description does not filter on it, and any filtering is left to queries built on the
			// Deleted column.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Boolean,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });
 
        }
        
        
        public SubSonic.Schema.IColumn DataTypeEnumId
        {
            get{ return this.GetColumn("DataTypeEnumId"); }
        }

        public SubSonic.Schema.IColumn DataTypeId
        {
            get{ return this.GetColumn("DataTypeId"); }
        }

        public SubSonic.Schema.IColumn Value
        {
            get{ return this.GetColumn("Value"); }
        }

        public SubSonic.Schema.IColumn Deleted
        {
            get{ return this.GetColumn("Deleted"); }
        }
        


	}
}
