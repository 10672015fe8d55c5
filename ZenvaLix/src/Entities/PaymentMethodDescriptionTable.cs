/*
 * Describes to SubSonic the payment method description table, which holds one display name and an
 * optional description per payment method and culture. The constructor registers five columns in
 * order, and the properties return them by name. Only the key is generated by the database;
 * PaymentMethodId, CultureCode and DisplayName must be supplied for each row.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: PaymentMethodDescriptionId
/// Columns:
///     PaymentMethodDescriptionId - int
///     PaymentMethodId - int
///     CultureCode - string
///     DisplayName - string
///     Description - string
/// </summary>

	public class PaymentMethodDescriptionTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_PaymentMethodDescription": a display name and description for one
		/// payment method in one culture.
		/// </summary>
		public PaymentMethodDescriptionTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_PaymentMethodDescription", provider)
        {
         	ClassName = @"PaymentMethodDescription";
         	SchemaName = @"dbo";
 			
            // The database generates this key, and it carries no foreign key flag; the reference
            // to the payment method is held in the next column.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodDescriptionId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = true,
                IsForeignKey = false
            });

			// PaymentMethodId is the only column flagged as a foreign key, and it is required, so
			// every description row points at a payment method.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			// CultureCode is a required Unicode string; together with PaymentMethodId it tells
			// which method and language a row describes, though neither is flagged as part of the
			// primary key.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("DisplayName",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// Description is the only nullable column, so a row can carry a DisplayName alone, for
			// example a method shown by name with no further text.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Description",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });
 
        }
        
        
        public SubSonic.Schema.IColumn PaymentMethodDescriptionId
        {
            get{ return this.GetColumn("PaymentMethodDescriptionId"); }
        }

        public SubSonic.Schema.IColumn PaymentMethodId
        {
            get{ return this.GetColumn("PaymentMethodId"); }
        }

        public SubSonic.Schema.IColumn CultureCode
        {
            get{ return this.GetColumn("CultureCode"); }
        }

        public SubSonic.Schema.IColumn DisplayName
        {
            get{ return this.GetColumn("DisplayName"); }
        }

        public SubSonic.Schema.IColumn Description
        {
            get{ return this.GetColumn("Description"); }
        }
        


	}
}
