/*
 * A converter pair: Supports tests a property, and Convert produces an object from it.
 */
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Search.Indexers
{
    public interface IPropertyValueConverter
    {
        bool Supports(IProperty property);
        object Convert(IProperty property);
    }
}
