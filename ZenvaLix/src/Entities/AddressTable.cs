/*
 * Describes the address table's columns to SubSonic's schema layer, so code can refer to address
 * columns through typed metadata instead of raw names. The constructor passes the table name and
 * provider to the base DatabaseTable, then registers sixteen columns in a fixed order, each with
 * its DbType, nullability, key flags and auto-increment flag. The properties below fetch those
 * same columns back through GetColumn. The class keeps no fields of its own; the column list lives
 * in the base class, and a property works only if the constructor added a column under the
 * identical name.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: AddressId
/// Columns:
///     AddressId - int
///     Line1 - string
///     Line2 - string
///     PostalCode - string
///     City - string
///     State - string
///     CountryId - int
///     Attention - string
///     CustomerId - int
///     CompanyName - string
///     AddressName - string
///     FirstName - string
///     LastName - string
///     EmailAddress - string
///     PhoneNumber - string
///     MobilePhoneNumber - string
/// </summary>

	public class AddressTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_Address". Line1, PostalCode, City, CountryId, CustomerId and
		/// AddressName are non-nullable; every other text column may be null.
		/// </summary>
		public AddressTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_Address", provider)
        {
         	// ClassName is set apart from the "zenvaLix_Address" name given to the base
         	// constructor, so the database table keeps its prefixed name while the class name
         	// reported for it is the bare "Address".
         	ClassName = @"Address";
         	// Sets the dbo schema for the table as a whole; the columns below carry no schema of
         	// their own and are tied to it only through the this reference passed to each
         	// DatabaseColumn.
         	SchemaName = @"dbo";
 			
            // AutoIncrement marks AddressId as generated by the database, so code building a new
            // address row does not choose this value; it is the only such column in the table.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("AddressId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = true,
                IsForeignKey = false
            });

			// Line1 is required but Line2 below is nullable, so an address with one street line is
			// valid with Line2 null and not with Line1 null.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Line1",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("Line2",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// PostalCode and City are required, while State after them is nullable, so an address
			// in a place without a state can be stored with State null.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("PostalCode",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("City",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("State",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// CountryId and CustomerId are the only two columns flagged as foreign keys here, and
			// both are required Int32 values, so every address row carries both a country and a
			// customer reference.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("CountryId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("Attention",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("CustomerId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("CompanyName",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// AddressName is required even though the contact columns around it (CompanyName,
			// FirstName, LastName, EmailAddress and both phone numbers) are nullable, so a row
			// must name the address but may leave out the person and company.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("AddressName",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("FirstName",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("LastName",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailAddress",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("PhoneNumber",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// Added last, so it is the last entry in Columns; code that walks Columns sees the
			// columns in exactly the order of these Add calls.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("MobilePhoneNumber",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });
 
        }
        
        
        /// <summary>
        /// Each property calls GetColumn with a literal equal to the name given to Columns.Add, so
        /// renaming a column means changing both strings; the getters keep no cache, so the lookup
        /// runs on every access.
        /// </summary>
        public SubSonic.Schema.IColumn AddressId
        {
            get{ return this.GetColumn("AddressId"); }
        }

        public SubSonic.Schema.IColumn Line1
        {
            get{ return this.GetColumn("Line1"); }
        }

        public SubSonic.Schema.IColumn Line2
        {
            get{ return this.GetColumn("Line2"); }
        }

        public SubSonic.Schema.IColumn PostalCode
        {
            get{ return this.GetColumn("PostalCode"); }
        }

        public SubSonic.Schema.IColumn City
        {
            get{ return this.GetColumn("City"); }
        }

        public SubSonic.Schema.IColumn State
        {
            get{ return this.GetColumn("State"); }
        }

        public SubSonic.Schema.IColumn CountryId
        {
            get{ return this.GetColumn("CountryId"); }
        }

        public SubSonic.Schema.IColumn Attention
        {
            get{ return this.GetColumn("Attention"); }
        }

        public SubSonic.Schema.IColumn CustomerId
        {
            get{ return this.GetColumn("CustomerId"); }
        }

        public SubSonic.Schema.IColumn CompanyName
        {
            get{ return this.GetColumn("CompanyName"); }
        }

        public SubSonic.Schema.IColumn AddressName
        {
            get{ return this.GetColumn("AddressName"); }
        }

        public SubSonic.Schema.IColumn FirstName
        {
            get{ return this.GetColumn("FirstName"); }
        }

        public SubSonic.Schema.IColumn LastName
        {
            get{ return this.GetColumn("LastName"); }
        }

        public SubSonic.Schema.IColumn EmailAddress
        {
            get{ return this.GetColumn("EmailAddress"); }
        }

        public SubSonic.Schema.IColumn PhoneNumber
        {
            get{ return this.GetColumn("PhoneNumber"); }
        }

        public SubSonic.Schema.IColumn MobilePhoneNumber
        {
            get{ return this.GetColumn("MobilePhoneNumber"); }
        }
        


	}
}
