/*
 * Contract that takes a Courier Item and returns an Item.
 */
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Extractors
{
    public interface IExtractor
    {
        Item Extract(Item item);
    }
}
