/*
 * Describes the order status description table to SubSonic: display texts for an order status in a
 * given culture. The constructor registers four columns, and the properties return them by name.
 * The key column is not auto-numbered, so the caller supplies the status number on every insert.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: OrderStatusId
/// Columns:
///     OrderStatusId - int
///     DisplayName - string
///     Description - string
///     CultureCode - string
/// </summary>

	public class OrderStatusDescriptionTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_OrderStatusDescription": texts for an order status in a culture.
		/// </summary>
		public OrderStatusDescriptionTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_OrderStatusDescription", provider)
        {
         	ClassName = @"OrderStatusDescription";
         	SchemaName = @"dbo";
 			
            // OrderStatusId is the primary key and is also flagged as a foreign key, with
            // AutoIncrement false, so its value comes from the caller as an existing status number
            // rather than from the database.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("OrderStatusId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayName",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// Description is the only nullable column here; DisplayName and CultureCode are both
			// required.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Description",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// CultureCode is a required Unicode string and, like the two text columns before it,
			// carries no key flag.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });
 
        }
        
        
        public SubSonic.Schema.IColumn OrderStatusId
        {
            get{ return this.GetColumn("OrderStatusId"); }
        }

        public SubSonic.Schema.IColumn DisplayName
        {
            get{ return this.GetColumn("DisplayName"); }
        }

        public SubSonic.Schema.IColumn Description
        {
            get{ return this.GetColumn("Description"); }
        }

        public SubSonic.Schema.IColumn CultureCode
        {
            get{ return this.GetColumn("CultureCode"); }
        }
        


	}
}
