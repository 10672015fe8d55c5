using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: EmailParameterId
/// Columns:
///     EmailTypeId - int
///     EmailParameterId - int
/// </summary>

	public class EmailTypeParameterTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_EmailTypeParameter", linking e-mail types to parameters. Neither key
		/// is auto-numbered, so both values come from the caller.
		/// </summary>
		public EmailTypeParameterTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_EmailTypeParameter", provider)
        {
         	ClassName = @"EmailTypeParameter";
         	SchemaName = @"dbo";
 			
            // EmailTypeId is a required foreign key but is not marked as part of the primary key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailTypeId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			// EmailParameterId is the only column marked as primary key, so keyed lookups through
			// this schema use it alone.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailParameterId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });
 
        }
        
        
        public SubSonic.Schema.IColumn EmailTypeId
        {
            get{ return this.GetColumn("EmailTypeId"); }
        }

        public SubSonic.Schema.IColumn EmailParameterId
        {
            get{ return this.GetColumn("EmailParameterId"); }
        }
        


	}
}
