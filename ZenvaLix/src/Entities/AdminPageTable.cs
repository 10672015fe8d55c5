/*
 * Registers the two columns of the admin page table with SubSonic's schema model and returns each
 * through a property. Each getter looks its column up by the same literal name the constructor
 * used, so a column must be added before its property can find it.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: AdminPageId
/// Columns:
///     AdminPageId - int
///     FullName - string
/// </summary>

	public class AdminPageTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_AdminPage": an auto-numbered key and one required FullName.
		/// </summary>
		public AdminPageTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_AdminPage", provider)
        {
         	ClassName = @"AdminPage";
         	SchemaName = @"dbo";
 			
            // AdminPageId is the primary key and the database generates it, so a new row needs
            // only FullName from the caller.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("AdminPageId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = true,
                IsForeignKey = true
            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("FullName",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });
 
        }
        
        
        public SubSonic.Schema.IColumn AdminPageId
        {
            get{ return this.GetColumn("AdminPageId"); }
        }

        public SubSonic.Schema.IColumn FullName
        {
            get{ return this.GetColumn("FullName"); }
        }
        


	}
}
