/*
 * Deletes a currency node. Alias minus "currency_" is parsed as the id, and the loaded currency
 * runs through "DeleteCurrency". Delete returns false on a bad id or a missing currency.
 */
using System;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using Infrastructure;

    public class CurrencyTask : Task
    {
        public override bool Delete()
        {
            int id;
            if (TryGetCurrentId(out id))
            {
                Currency currency = Currency.Get(id);
                if (currency == null) { return false; }

                ObjectFactory.Instance.Resolve<Pipelines.IPipeline<Currency>>("DeleteCurrency").Execute(currency);
                return true;
            }
            return false;
        }

        public bool TryGetCurrentId(out int id)
        {
            return int.TryParse(Alias.Replace("currency_", ""), out id);
        }
    }
}
