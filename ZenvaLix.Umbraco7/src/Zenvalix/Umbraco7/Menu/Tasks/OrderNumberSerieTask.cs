/*
 * Deletes an order number series from the backend tree: the id comes from Alias, the entity is
 * loaded, and the "DeleteOrderNumberSerie" pipeline runs on it. False means there was no id or no
 * entity.
 */
using System;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class OrderNumberSerieTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {            
            int id;

            if (!TryGetCurrentId(out id)) return false;

            var orderNumberSerie = EntitiesV2.OrderNumberSerie.Get(id);
            if (orderNumberSerie == null) return false;

            ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.OrderNumberSerie>>("DeleteOrderNumberSerie").Execute(orderNumberSerie);
            
            return true;
        }

        bool TryGetCurrentId(out int id)
        {
            // Removing the prefix leaves the number, so "orderNumber_7" gives 7.
            return int.TryParse(Alias.Replace("orderNumber_", ""), out id);
        }
    }
}
