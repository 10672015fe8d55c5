/*
 * Deletes a price group from the backend tree: Delete takes the id from Alias, loads the group
 * and, only if it exists, runs the "DeletePriceGroup" pipeline on it and returns true.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class PriceGroupTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {
            int id;
            if (TryGetCurrentId(out id))
            {
                var priceGroup = PriceGroup.Get(id);
                if (priceGroup == null)
                {
                    return false;
                }

                ObjectFactory.Instance.Resolve<IPipeline<PriceGroup>>("DeletePriceGroup").Execute(priceGroup);
                return true;
            }
            return false;
        }

        bool TryGetCurrentId(out int id)
        {
            // Every occurrence of the prefix is removed, so "settingsCatalogPriceGroup_4" gives 4;
            // any other text left over fails the parse.
            return int.TryParse(Alias.Replace("settingsCatalogPriceGroup_", ""), out id);
        }
    }
}
