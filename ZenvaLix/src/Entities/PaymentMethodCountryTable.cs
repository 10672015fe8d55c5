/*
 * Registers the two Int32 columns of the payment-method-to-country table with SubSonic and returns
 * each through a property by name. Both are required and flagged as foreign keys, and the database
 * generates neither value.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: CountryId
/// Columns:
///     PaymentMethodId - int
///     CountryId - int
/// </summary>

	public class PaymentMethodCountryTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_PaymentMethodCountry", linking payment methods to countries. Both
		/// values come from the caller.
		/// </summary>
		public PaymentMethodCountryTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_PaymentMethodCountry", provider)
        {
         	ClassName = @"PaymentMethodCountry";
         	SchemaName = @"dbo";
 			
            // PaymentMethodId is flagged as a foreign key but not as the primary key; CountryId
            // below carries the primary key flag.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("PaymentMethodId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("CountryId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });
 
        }
        
        
        /// <summary>
        /// Like each getter in this class, returns column metadata found by the exact name used in
        /// the constructor.
        /// </summary>
        public SubSonic.Schema.IColumn PaymentMethodId
        {
            get{ return this.GetColumn("PaymentMethodId"); }
        }

        public SubSonic.Schema.IColumn CountryId
        {
            get{ return this.GetColumn("CountryId"); }
        }
        


	}
}
