/*
 * Four Int32 columns are registered, none of them nullable: an auto-increment primary key followed
 * by three foreign keys.
 */
namespace ZenvaLix.Entities{
    /// <summary>
    /// SubSonic schema for zenvaLix_ProductRelation, mapped to the ProductRelation class.
    /// </summary>
    public class ProductRelationTable: SubSonic.Schema.DatabaseTable {
        
        public ProductRelationTable(SubSonic.DataProviders.IDataProvider provider):base("zenvaLix_ProductRelation", provider){
            ClassName = "ProductRelation";
            SchemaName = "dbo";
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductRelationId", this)
			{
				IsPrimaryKey = true, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = true, IsForeignKey = false
            });
            
            // ProductId and RelatedProductId are separate foreign key columns of the same type;
            // the schema itself does not forbid both holding the same value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            Columns.Add(new SubSonic.Schema.DatabaseColumn("RelatedProductId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
            
            // ProductRelationTypeId is also required, so a relation row cannot be stored without a
            // type value.
            Columns.Add(new SubSonic.Schema.DatabaseColumn("ProductRelationTypeId", this)
			{
				IsPrimaryKey = false, DataType = System.Data.DbType.Int32, IsNullable = false, AutoIncrement = false, IsForeignKey = true
            });
        }
    }
}
