/*
 * Deletes a product catalog from the backend tree by reading its id from Alias, loading it and
 * passing it to the "DeleteProductCatalog" pipeline. False is returned when either step fails.
 */
using System;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class ProductCatalogTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {
            var productCatalogId = GetProductCatalogId();

            // GetProductCatalogId returns the -1 sentinel on a parse failure, so an alias that
            // names -1 is treated the same way.
            if (productCatalogId == -1) return false;

            var productCatalog = EntitiesV2.ProductCatalog.Get(productCatalogId);

            if (productCatalog == null) return false;

            ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.ProductCatalog>>("DeleteProductCatalog").Execute(productCatalog);

            return true;
        }

        int GetProductCatalogId()
        {
            int id;
            return int.TryParse(Alias.Replace("productCatalog_", string.Empty), out id)
                       ? id
                       : -1;
        }
    }
}
