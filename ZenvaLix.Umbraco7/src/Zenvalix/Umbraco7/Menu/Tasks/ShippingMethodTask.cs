/*
 * Deletes a shipping method from the backend tree: its id is parsed from Alias, the entity is
 * loaded, and the "DeleteShippingMethod" pipeline runs on it. False is returned if either step
 * fails.
 */
using umbraco.interfaces;
using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class ShippingMethodTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {
            int id;

            if (!TryParseShippingMethodId(out id)) return false;

            var shippingMethod = EntitiesV2.ShippingMethod.Get(id);
            if (shippingMethod == null) return false;

            ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.ShippingMethod>>("DeleteShippingMethod").Execute(shippingMethod);
            return true;
        }

        bool TryParseShippingMethodId(out int id)
        {
            // int.TryParse accepts whitespace around the number, so "shippingMethod_5" gives 5.
            return int.TryParse(Alias.Replace("shippingMethod_", string.Empty), out id);
        }
    }
}
