namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// The RoleType discriminator values of the role subclasses that share zenvaLix_Role (0 is the
    /// plain Role). The maps of the other subclasses give their values as numbers: Analytics 40,
    /// CreateProduct 50, EditProduct 55, CreateProductCatalogGroup 130, DeleteProductCatalogGroup
    /// 140, CreateProductCatalog 150, DeleteProductCatalog 160.
    /// </summary>
    public enum RoleType
    {
        Settings = 10,
        ProductCatalogGroup = 20,
        PurchaseOrder = 30,
        DeleteProduct = 60,
        ProductCatalog = 70,
        Language = 80,
        Marketing = 90,
        PriceGroup = 100,
        EditOrderStatus = 110,
        EditPurchaseOrder = 120
    }
}
