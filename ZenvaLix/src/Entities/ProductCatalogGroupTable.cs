/*
 * Declares the product catalog group table's eleven columns for SubSonic and exposes each through
 * a property that looks it up by name. The constructor sets the table, class and schema names,
 * then adds the columns in a fixed order with their types, nullability and key flags. Required
 * values are the key, Name, EmailProfileId, CurrencyId and two Boolean flags; the Description text
 * and four Int32 columns may be null. Every property depends on the constructor having added a
 * column under the same literal name.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: ProductCatalogGroupId
/// Columns:
///     ProductCatalogGroupId - int
///     Name - string
///     Description - string
///     EmailProfileId - int
///     CurrencyId - int
///     UmbracoDomainId - int
///     OrderNumberId - int
///     Deleted - bool
///     CreateCustomersAsUmbracoMembers - bool
///     UmbracoMemberGroupId - int
///     UmbracoMemberTypeId - int
/// </summary>

	public class ProductCatalogGroupTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_ProductCatalogGroup". The key is auto-numbered; EmailProfileId and
		/// CurrencyId are required foreign keys.
		/// </summary>
		public ProductCatalogGroupTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_ProductCatalogGroup", provider)
        {
         	ClassName = @"ProductCatalogGroup";
         	SchemaName = @"dbo";
 			
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogGroupId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = true,
                IsForeignKey = true
            });

			// Name is required text while Description below is nullable, so a group can be saved
			// with a name and no description.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Name",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("Description",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailProfileId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("CurrencyId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			// UmbracoDomainId is a nullable Int32 and, unlike EmailProfileId and CurrencyId, is
			// not flagged as a foreign key, so a group can exist with no value here.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("UmbracoDomainId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// OrderNumberId is the only nullable column flagged as a foreign key, so a group may
			// hold no reference here at all.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderNumberId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = true
            });

			// Deleted is a required Boolean, so each group holds an explicit flag; it is described
			// like any other column, and nothing here leaves deleted rows out.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Boolean,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// CreateCustomersAsUmbracoMembers is a required Boolean, while the two nullable Int32
			// columns after it carry no key flags; no rule in this description ties their values
			// to this flag, so they may be null whether it is true or false.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("CreateCustomersAsUmbracoMembers",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Boolean,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// UmbracoMemberGroupId and UmbracoMemberTypeId are the last two columns added, so they
			// are the last two entries in Columns.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("UmbracoMemberGroupId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("UmbracoMemberTypeId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });
 
        }
        
        
        /// <summary>
        /// Each getter passes the same literal that was given to Columns.Add; a typo in either
        /// place makes the property no longer match its registered column.
        /// </summary>
        public SubSonic.Schema.IColumn ProductCatalogGroupId
        {
            get{ return this.GetColumn("ProductCatalogGroupId"); }
        }

        public SubSonic.Schema.IColumn Name
        {
            get{ return this.GetColumn("Name"); }
        }

        public SubSonic.Schema.IColumn Description
        {
            get{ return this.GetColumn("Description"); }
        }

        public SubSonic.Schema.IColumn EmailProfileId
        {
            get{ return this.GetColumn("EmailProfileId"); }
        }

        public SubSonic.Schema.IColumn CurrencyId
        {
            get{ return this.GetColumn("CurrencyId"); }
        }

        public SubSonic.Schema.IColumn UmbracoDomainId
        {
            get{ return this.GetColumn("UmbracoDomainId"); }
        }

        public SubSonic.Schema.IColumn OrderNumberId
        {
            get{ return this.GetColumn("OrderNumberId"); }
        }

        public SubSonic.Schema.IColumn Deleted
        {
            get{ return this.GetColumn("Deleted"); }
        }

        public SubSonic.Schema.IColumn CreateCustomersAsUmbracoMembers
        {
            get{ return this.GetColumn("CreateCustomersAsUmbracoMembers"); }
        }

        public SubSonic.Schema.IColumn UmbracoMemberGroupId
        {
            get{ return this.GetColumn("UmbracoMemberGroupId"); }
        }

        public SubSonic.Schema.IColumn UmbracoMemberTypeId
        {
            get{ return this.GetColumn("UmbracoMemberTypeId"); }
        }
        


	}
}
