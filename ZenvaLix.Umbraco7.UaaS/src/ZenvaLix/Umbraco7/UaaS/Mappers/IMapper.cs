/*
 * Contract each mapper implements to turn an item identifier into a packed item.
 */
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Mappers
{
    public interface IMapper
    {
        Item MapToItem(ItemIdentifier itemIdentifier);
    }
}
