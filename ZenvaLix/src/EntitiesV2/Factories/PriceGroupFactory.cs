/*
 * Creates a named PriceGroup with the first currency from Currency.All(). First() throws if there
 * are no currencies.
 */
namespace ZenvaLix.EntitiesV2.Factories
{

    using System.Linq;

    public class PriceGroupFactory 
    {
        public PriceGroup NewWithDefaults(string name)
        {
            return new PriceGroup
            {
                Name = name,
                Currency = Currency.All().First()
            };
        }
    }
}
