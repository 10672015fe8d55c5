/*
 * Describes the zenvaLix_ProductReview table to SubSonic. The constructor registers thirteen
 * columns, and a property for each column returns the registered column by name. A review is tied
 * to both a product and a product catalog group, and its ProductReviewStatusId uses the same
 * status ids that comments use. Rating, customer, modifier, culture, headline and text may be
 * null; both timestamps, the Ip value and the product, group and status ids are required.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductReview: one review of a product, with moderation status
    /// and author details.
    /// </summary>
    public class ProductReviewTable: SubSonic.Schema.DatabaseTable {
        
        public ProductReviewTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductReview", provider){
            ClassName = "ProductReview";
            SchemaName = "dbo";
            
            // Identity key that is also marked foreign; ProductReviewCommentTable.ProductReviewId
            // carries these values.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductReviewId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = true
            });
            
            
            
            
            // Nullable integer with no range declared in the schema, so a review may be saved
            // without a rating and nothing here limits its value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Rating", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Nullable, so a review can be stored with no customer id.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CustomerId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = true, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            // Required foreign key, so a review must name a product catalog group as well as a
            // product.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductCatalogGroupId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            // Both timestamps are non-nullable DateTime columns with no default declared here, so
            // an insert has to supply them.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CreatedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedOn", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.DateTime, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Nullable string, so ModifiedBy can be null even though ModifiedOn is required.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ModifiedBy", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Nullable, so a review need not be tied to one culture.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("CultureCode", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Headline and text are both nullable, so the schema allows a rating-only review with
            // neither.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ReviewHeadline", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ReviewText", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = true, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Required foreign key to the reviewed product.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            // Required string, so an Ip value must be set even for reviews that have a customer
            // id.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Ip", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Required status id; ProductReviewStatusTable does not auto-increment its key, so the
            // referenced ids are ones inserted explicitly there.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductReviewStatusId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
        }
        

        
        /// <summary>
        /// Returns the registered column by its literal name, so a rename must update both this
        /// string and the one in Columns.Add.
        /// </summary>
        public SubSonic.Schema.IColumn ProductReviewId {
            get { return GetColumn("ProductReviewId");}
        }
        
        public SubSonic.Schema.IColumn Rating {
            get { return GetColumn("Rating");}
        }
        
        public SubSonic.Schema.IColumn CustomerId {
            get { return GetColumn("CustomerId");}
        }
        
        public SubSonic.Schema.IColumn ProductCatalogGroupId {
            get { return GetColumn("ProductCatalogGroupId");}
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
        
        public SubSonic.Schema.IColumn ReviewHeadline {
            get { return GetColumn("ReviewHeadline");}
        }
        
        public SubSonic.Schema.IColumn ReviewText {
            get { return GetColumn("ReviewText");}
        }
        
        public SubSonic.Schema.IColumn ProductId {
            get { return GetColumn("ProductId");}
        }
        
        public SubSonic.Schema.IColumn Ip {
            get { return GetColumn("Ip");}
        }
        
        public SubSonic.Schema.IColumn ProductReviewStatusId {
            get { return GetColumn("ProductReviewStatusId");}
        }
        
    }
}
