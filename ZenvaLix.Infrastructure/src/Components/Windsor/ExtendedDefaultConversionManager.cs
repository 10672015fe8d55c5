/*
 * Rebuilds the default converter list from the usual Castle converters, but converts type names
 * with a converter that skips assemblies whose types cannot be loaded.
 */
using Castle.MicroKernel.SubSystems.Conversion;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
    internal class ExtendedDefaultConversionManager : DefaultConversionManager
    {
        protected override void InitDefaultConverters()
        {
            Add(new PrimitiveConverter());
            Add(new TimeSpanConverter());
            // Takes the place of the standard type name converter.
            Add(new TypeNameConverterIgnoresTypesInMissingAssemblies(new TypeNameParser()));
            Add(new EnumConverter());
            Add(new ListConverter());
            Add(new DictionaryConverter());
            Add(new GenericDictionaryConverter());
            Add(new GenericListConverter());
            Add(new ArrayConverter());
            Add(new ComponentConverter());
            Add(new AttributeAwareConverter());
            Add(new ComponentModelConverter());
        }
    }
}
