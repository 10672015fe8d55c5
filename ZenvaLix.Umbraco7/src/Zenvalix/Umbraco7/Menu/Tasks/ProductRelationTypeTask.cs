/*
 * Deletes a product relation type from the backend tree: the id parsed from Alias loads the
 * entity, and the "DeleteProductRelationType" pipeline runs on it only when it exists.
 */
using System;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;


namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class ProductRelationTypeTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {
            int id;
            if(TryGetCurrentId(out id))
            {
                var productRelationType = EntitiesV2.ProductRelationType.Get(id);
                if (productRelationType == null)
                {
                    return false;
                }

                ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.ProductRelationType>>("DeleteProductRelationType").Execute(productRelationType);
                // True follows as soon as Execute returns; an exception from the pipeline
                // propagates to the caller.
                return true;
            }
            return false;
        }

        bool TryGetCurrentId(out int id)
        {
            // "settingsCatalogProductRelation_8" gives 8.
            return int.TryParse(Alias.Replace("settingsCatalogProductRelation_", ""), out id);
        }
    }
}
