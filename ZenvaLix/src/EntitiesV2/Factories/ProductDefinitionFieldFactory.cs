/*
 * Creates a ProductDefinitionField with the given name. It gets one description per language
 * resolved through ObjectFactory, and each repeats the name as its display name.
 */
namespace ZenvaLix.EntitiesV2.Factories
{
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Globalization;
    public class ProductDefinitionFieldFactory
    {
        public ProductDefinitionField NewWithDefaults(string name)
        {
            var entity = new ProductDefinitionField { Name = name };

            foreach (var language in ObjectFactory.Instance.Resolve<ILanguageService>().GetAllLanguages())
            {
                entity.AddProductDefinitionFieldDescription(new ProductDefinitionFieldDescription { DisplayName = name, CultureCode = language.CultureCode });
            }
            return entity;
        }
    }
}
