/*
 * Creates a PriceGroup with the given name and the id of the first currency returned by
 * Currency.All().
 */
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Entities
{
    public class PriceGroupFactory
    {
        public PriceGroup NewWithDefaults(string name)
        {
            return new PriceGroup{Name = name, CurrencyId = Currency.All().FirstOrDefault().CurrencyId};
        }
    }
}
