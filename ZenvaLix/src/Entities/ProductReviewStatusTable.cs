/*
 * Describes the three-column zenvaLix_ProductReviewStatus table to SubSonic and exposes each
 * registered column through a property that looks it up by name.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductReviewStatus in dbo, mapped to the ProductReviewStatus
    /// class.
    /// </summary>
    public class ProductReviewStatusTable: SubSonic.Schema.DatabaseTable {
        
        public ProductReviewStatusTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductReviewStatus", provider){
            ClassName = "ProductReviewStatus";
            SchemaName = "dbo";
            
            // AutoIncrement is false, so status ids are supplied explicitly; ProductReviewTable
            // and ProductReviewCommentTable hold them in their non-nullable ProductReviewStatusId
            // columns.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductReviewStatusId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            
            
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Name", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.String, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
            
            
            
            // Required Boolean; this class does not filter out rows where it is true.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("Deleted", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Boolean, IsNullable = false, AutoIncrement = false, IsForeignKey = false
            });
            
        }
        

        
        /// <summary>
        /// Returns the column registered under this exact string, so it must track the name given
        /// to Columns.Add.
        /// </summary>
        public SubSonic.Schema.IColumn ProductReviewStatusId {
            get { return GetColumn("ProductReviewStatusId");}
        }
        
        public SubSonic.Schema.IColumn Name {
            get { return GetColumn("Name");}
        }
        
        public SubSonic.Schema.IColumn Deleted {
            get { return GetColumn("Deleted");}
        }
        
    }
}
