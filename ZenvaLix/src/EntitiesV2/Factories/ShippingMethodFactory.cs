/*
 * Creates a ShippingMethod with the given name. It gets one description per language resolved
 * through ObjectFactory, and each uses the name as its display name.
 */
namespace ZenvaLix.EntitiesV2.Factories
{
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Globalization;
    public class ShippingMethodFactory
    {
        public ShippingMethod NewWithDefaults(string name)
        {
            var entity = new ShippingMethod { Name = name };

            foreach (var language in ObjectFactory.Instance.Resolve<ILanguageService>().GetAllLanguages())
            {
                entity.AddShippingMethodDescription(new ShippingMethodDescription { DisplayName = name, CultureCode = language.CultureCode });
            }
            return entity;
        }
    }
}
