/*
 * Contract: ShouldExecute decides per Item and ItemEvent, and Packaging acts on the Item.
 */
using Umbraco.Courier.Core;
using Umbraco.Courier.Core.Enums;

namespace ZenvaLix.Umbraco7.UaaS.Resolvers
{
    public interface ICourierItemResolver
    {
        bool ShouldExecute(Item item, ItemEvent itemEvent);

        void Packaging(Item item);
    }
}
