/*
 * Describes to SubSonic the product definition field table: a named field that belongs to a
 * product definition, has a data type and carries six Boolean options. The constructor adds ten
 * columns, none of them nullable, so every value, including each flag, must be present on a row.
 * Only the key is generated by the database, and the properties read the registered columns back
 * by name for use in queries.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: ProductDefinitionFieldId
/// Columns:
///     ProductDefinitionFieldId - int
///     DataTypeId - int
///     ProductDefinitionId - int
///     Name - string
///     DisplayOnSite - bool
///     IsVariantProperty - bool
///     Multilingual - bool
///     RenderInEditor - bool
///     Searchable - bool
///     Deleted - bool
/// </summary>

	public class ProductDefinitionFieldTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_ProductDefinitionField": a field of a product definition with a data
		/// type and several required boolean options.
		/// </summary>
		public ProductDefinitionFieldTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_ProductDefinitionField", provider)
        {
         	ClassName = @"ProductDefinitionField";
         	SchemaName = @"dbo";
 			
            // The key is generated by the database; it is the only column whose value the caller
            // does not supply.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDefinitionFieldId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = true,
                IsForeignKey = true
            });

			// DataTypeId and ProductDefinitionId are both required Int32 columns flagged as
			// foreign keys, so a field row always names its data type and its definition.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("DataTypeId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductDefinitionId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			// Name is the only text column in this table, and it is required.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Name",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// DisplayOnSite opens a run of six non-nullable Boolean columns ending with Deleted;
			// because none accepts null, a new field must state each option as true or false.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayOnSite",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Boolean,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("IsVariantProperty",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Boolean,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("Multilingual",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Boolean,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("RenderInEditor",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Boolean,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("Searchable",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Boolean,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// Deleted is required like the other flags; the description only records it, and
			// filtering out deleted fields is left to queries built on this column.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Boolean,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });
 
        }
        
        
        /// <summary>
        /// Each getter looks its column up by name on every call, so it returns whatever the
        /// constructor registered under that exact string.
        /// </summary>
        public SubSonic.Schema.IColumn ProductDefinitionFieldId
        {
            get{ return this.GetColumn("ProductDefinitionFieldId"); }
        }

        public SubSonic.Schema.IColumn DataTypeId
        {
            get{ return this.GetColumn("DataTypeId"); }
        }

        public SubSonic.Schema.IColumn ProductDefinitionId
        {
            get{ return this.GetColumn("ProductDefinitionId"); }
        }

        public SubSonic.Schema.IColumn Name
        {
            get{ return this.GetColumn("Name"); }
        }

        public SubSonic.Schema.IColumn DisplayOnSite
        {
            get{ return this.GetColumn("DisplayOnSite"); }
        }

        public SubSonic.Schema.IColumn IsVariantProperty
        {
            get{ return this.GetColumn("IsVariantProperty"); }
        }

        public SubSonic.Schema.IColumn Multilingual
        {
            get{ return this.GetColumn("Multilingual"); }
        }

        public SubSonic.Schema.IColumn RenderInEditor
        {
            get{ return this.GetColumn("RenderInEditor"); }
        }

        public SubSonic.Schema.IColumn Searchable
        {
            get{ return this.GetColumn("Searchable"); }
        }

        public SubSonic.Schema.IColumn Deleted
        {
            get{ return this.GetColumn("Deleted"); }
        }
        


	}
}
