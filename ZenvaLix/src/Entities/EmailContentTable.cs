/*
 * Describes to SubSonic the e-mail content table, whose rows tie a Subject and a ContentId to an
 * EmailProfileId, an EmailTypeId and a CultureCode. The constructor registers six columns in
 * order, and the properties return them by name for building queries, for example a filter on
 * profile, type and culture together. Only EmailContentId is generated by the database; every
 * other required value has to be supplied when a row is created.
 */
using System;

namespace ZenvaLix.Entities{

/// <summary>
/// Table Item
/// Primary Key Name: EmailContentId
/// Columns:
///     EmailContentId - int
///     EmailProfileId - int
///     EmailTypeId - int
///     CultureCode - string
///     Subject - string
///     ContentId - int
/// </summary>

	public class EmailContentTable : SubSonic.Schema.DatabaseTable{
	
		/// <summary>
		/// Describes "zenvaLix_EmailContent": a subject and a content reference for one profile,
		/// e-mail type and culture.
		/// </summary>
		public EmailContentTable(SubSonic.DataProviders.IDataProvider provider):
        base("zenvaLix_EmailContent", provider)
        {
         	ClassName = @"EmailContent";
         	SchemaName = @"dbo";
 			
            Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailContentId",this)
            {
                IsPrimaryKey = true,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = true,
                IsForeignKey = false
            });

			// EmailProfileId and EmailTypeId are both required and flagged as foreign keys;
			// ContentId further down is also a required Int32 but carries no foreign key flag, so
			// it is described as a plain value.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailProfileId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("EmailTypeId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = true
            });

			// CultureCode uses DbType.AnsiString, which is non-Unicode character data, while the
			// culture code columns of the other tables here use String.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.AnsiString,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });

			// Subject is the only nullable column in this table, so a content row can exist
			// without a subject.
			Columns.Add(new SubSonic.Schema.DatabaseColumn("Subject",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.String,
                IsNullable = true,
                AutoIncrement = false,
                IsForeignKey = false

            });

			Columns.Add(new SubSonic.Schema.DatabaseColumn("ContentId",this)
            {
                IsPrimaryKey = false,
                DataType = System.Data.DbType.Int32,
                IsNullable = false,
                AutoIncrement = false,
                IsForeignKey = false

            });
 
        }
        
        
        /// <summary>
        /// Properties return the registered column metadata, not row values: EmailTypeId yields the
        /// IColumn that describes that column, no matter which rows exist.
        /// </summary>
        public SubSonic.Schema.IColumn EmailContentId
        {
            get{ return this.GetColumn("EmailContentId"); }
        }

        public SubSonic.Schema.IColumn EmailProfileId
        {
            get{ return this.GetColumn("EmailProfileId"); }
        }

        public SubSonic.Schema.IColumn EmailTypeId
        {
            get{ return this.GetColumn("EmailTypeId"); }
        }

        public SubSonic.Schema.IColumn CultureCode
        {
            get{ return this.GetColumn("CultureCode"); }
        }

        public SubSonic.Schema.IColumn Subject
        {
            get{ return this.GetColumn("Subject"); }
        }

        public SubSonic.Schema.IColumn ContentId
        {
            get{ return this.GetColumn("ContentId"); }
        }
        


	}
}
