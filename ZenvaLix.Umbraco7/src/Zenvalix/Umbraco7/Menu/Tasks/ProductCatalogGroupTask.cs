/*
 * Deletes a product catalog group from the backend tree: an id taken from Alias loads the group,
 * which is then passed to the "DeleteProductCatalogGroup" pipeline.
 */
using System;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class ProductCatalogGroupTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {
            var productCatalogGroupId = GetProductCatalogGroupId();

            // -1 marks a failed parse, so an alias ending in "-1" is also refused before any
            // lookup.
            if (productCatalogGroupId == -1) return false;

            var productCatalogGroup = EntitiesV2.ProductCatalogGroup.Get(productCatalogGroupId);

            if (productCatalogGroup == null) return false;

            ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.ProductCatalogGroup>>("DeleteProductCatalogGroup")
                .Execute(productCatalogGroup);

            return true;
        }

        int GetProductCatalogGroupId()
        {
            int id;
            // For "productCatalogGroup_9" this returns 9.
            return int.TryParse(Alias.Replace("productCatalogGroup_", string.Empty), out id)
                       ? id
                       : -1;
        }
    }
}
