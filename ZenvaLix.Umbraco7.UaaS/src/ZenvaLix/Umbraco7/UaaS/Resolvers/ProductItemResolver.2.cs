/*
 * Courier property data resolver that delegates both ShouldExecute and Packaging to the
 * ICourierItemResolver registered as "UaaS.Resolver.Product" in the object factory. Each call
 * resolves that resolver inside a new thread lifestyle scope, which is disposed when the call
 * returns.
 */
using Umbraco.Courier.DataResolvers;
using Umbraco.Courier.Core;
using Umbraco.Courier.Core.Enums;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;

namespace ZenvaLix.Umbraco7.UaaS.Resolvers
{
    public class ProductItemResolver : PropertyDataResolverProvider
    {
        public override string EditorAlias { get { return string.Empty; } }

        public override bool ShouldExecute(Item item, ItemEvent itemEvent)
        {
            using (new DisposableThreadLifestyleScope())
            {
                return ObjectFactory.Instance.Resolve<ICourierItemResolver>("UaaS.Resolver.Product").ShouldExecute(item, itemEvent);
            }
        }

        public override void Packaging(Item item)
        {
            using (new DisposableThreadLifestyleScope())
            {
                ObjectFactory.Instance.Resolve<ICourierItemResolver>("UaaS.Resolver.Product").Packaging(item);
            }
        }
    }
}
