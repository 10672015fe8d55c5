/*
 * Creates a PaymentMethod with the given name. It gets one description per language resolved
 * through ObjectFactory, and each uses the name as its display name.
 */
namespace ZenvaLix.EntitiesV2.Factories
{
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Globalization;
    public class PaymentMethodFactory
    {
        public PaymentMethod NewWithDefaults(string name)
        {
            var entity = new PaymentMethod { Name = name };

            foreach (var language in ObjectFactory.Instance.Resolve<ILanguageService>().GetAllLanguages())
            {
                entity.AddPaymentMethodDescription(new PaymentMethodDescription { DisplayName = name, CultureCode = language.CultureCode });
            }
            return entity;
        }
    }
}
