/*
 * Supplies SubSonic with the column layout of the e-mail parameter table: an auto-numbered key and
 * three required text columns. Each parameter row pairs a Name with a GlobalResourceKey and a
 * QueryStringKey. The constructor fills Columns once, and the properties fetch those entries by
 * name when a query needs a typed column reference.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: EmailParameterId
/// Columns:
///     EmailParameterId - int
///     Name - string
///     GlobalResourceKey - string
///     QueryStringKey - string
/// </summary>

	public class EmailParameterTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes the table "zenvaLix_EmailParameter" in schema "dbo". Every column of the row
		/// class must be registered here, because property getters below only look columns up by
		/// name.
		/// </summary>
		public EmailParameterTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_EmailParameter", provider)
        {
         	ClassName = @"EmailParameter";
         	SchemaName = @"dbo";
 			
            // The database generates this key, and it is the only Int32 column in the table.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailParameterId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = true,
                IsForeignKey = true
            });

			// Name, GlobalResourceKey and QueryStringKey are all non-nullable Unicode strings, so
			// a parameter row cannot be saved with any of the three null; empty strings still
			// pass.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Name",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("GlobalResourceKey",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("QueryStringKey",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });
 
        }
        
        
        /// <summary>
        /// Getters find columns by name, so their order relative to the Add calls has no effect;
        /// only the literal strings must match.
        /// </summary>
        public SubSonic.Schema.IColumn EmailParameterId
        {
            get{ return this.GetColumn("EmailParameterId"); }
        }

        public SubSonic.Schema.IColumn Name
        {
            get{ return this.GetColumn("Name"); }
        }

        public SubSonic.Schema.IColumn GlobalResourceKey
        {
            get{ return this.GetColumn("GlobalResourceKey"); }
        }

        public SubSonic.Schema.IColumn QueryStringKey
        {
            get{ return this.GetColumn("QueryStringKey"); }
        }
        


	}
}
