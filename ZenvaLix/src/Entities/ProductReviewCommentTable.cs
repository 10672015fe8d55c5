/*
 * Describes the zenvaLix_ProductReviewComment table to SubSonic. The constructor registers twelve
 * columns, and a property for each returns the registered column by name. A comment row links to a
 * review through ProductReviewId and carries its own ProductReviewStatusId, the same column name
 * ProductReviewTable uses. An insert needs the review id, status id, both timestamps, both vote
 * flags and the Ip value; the customer, modifier, culture and comment text may be null.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductReviewComment: a reply or vote on a review, moderated
    /// like the review itself.
    /// </summary>
    public class ProductReviewCommentTable: SubSonic.Schema.DatabaseTable {
        
        public ProductReviewCommentTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductReviewComment", provider){
            ClassName = "ProductReviewComment";
            SchemaName = "dbo";
            
            // Identity key generated by the database on insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductReviewCommentId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            
            
            
            // Non-nullable foreign key, so a comment cannot be saved without a review id; the name
            // matches ProductReviewTable's key.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductReviewId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            // Nullable foreign key, so a comment can be stored with no customer attached.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CustomerId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            // CreatedOn and ModifiedOn are both required, and no default is declared for either
            // here, so the caller must fill both on insert.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Nullable, unlike the two timestamps, so ModifiedOn can hold a value while ModifiedBy
            // is null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // The text is nullable, so a row may carry only the Helpful or Unhelpful flag with no
            // comment.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Comment", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Helpful and Unhelpful are separate non-nullable Booleans, and the schema does not
            // stop both from being true on one row.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Helpful", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Unhelpful", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Required string, so an insert must supply an Ip value even when CustomerId is null.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Ip", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Non-nullable status id sharing its name with ProductReviewStatusTable's key; it is
            // stored per comment, separately from the review's own status column.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductReviewStatusId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
        }
        

        
        /// <summary>
        /// Looks up the registered column by its literal name, which must match the Columns.Add
        /// entry.
        /// </summary>
        public SubSonic.Schema.IColumn ProductReviewCommentId {
            get { return GetColumn("ProductReviewCommentId");}
        }
        
        public SubSonic.Schema.IColumn ProductReviewId {
            get { return GetColumn("ProductReviewId");}
        }
        
        public SubSonic.Schema.IColumn CustomerId {
            get { return GetColumn("CustomerId");}
        }
        
        public SubSonic.Schema.IColumn CreatedOn {
            get { return GetColumn("CreatedOn");}
        }
        
        public SubSonic.Schema.IColumn ModifiedOn {
            get { return GetColumn("ModifiedOn");}
        }
        
        public SubSonic.Schema.IColumn ModifiedBy {
            get { return GetColumn("ModifiedBy");}
        }
        
        public SubSonic.Schema.IColumn CultureCode {
            get { return GetColumn("CultureCode");}
        }
        
        public SubSonic.Schema.IColumn Comment {
            get { return GetColumn("Comment");}
        }
        
        public SubSonic.Schema.IColumn Helpful {
            get { return GetColumn("Helpful");}
        }
        
        public SubSonic.Schema.IColumn Unhelpful {
            get { return GetColumn("Unhelpful");}
        }
        
        public SubSonic.Schema.IColumn Ip {
            get { return GetColumn("Ip");}
        }
        
        public SubSonic.Schema.IColumn ProductReviewStatusId {
            get { return GetColumn("ProductReviewStatusId");}
        }
        
    }
}
