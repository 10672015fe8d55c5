/*
 * Creates a DataTypeEnum holding the given value. It gets one description per language, resolved
 * through the global ObjectFactory, and each uses the value as its display name.
 */
namespace ZenvaLix.EntitiesV2.Factories
{
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Globalization;
    public class DataTypeEnumFactory
    {
        public DataTypeEnum NewWithDefaults(string value)
        {
            var entity = new DataTypeEnum { Value = value };

            foreach (var language in ObjectFactory.Instance.Resolve<ILanguageService>().GetAllLanguages())
            {
                entity.AddDescription(new DataTypeEnumDescription { DisplayName = value, CultureCode = language.CultureCode });
            }
            return entity;
        }
    }
}
