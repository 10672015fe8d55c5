/*
 * Plugs a product data resolver into Courier by passing ShouldExecute and Packaging to an
 * ICourierItemResolver that is looked up by name. Each call runs inside its own disposable
 * thread-lifestyle scope.
 */
using Umbraco.Courier.Core;
using Umbraco.Courier.DataResolvers;
using Umbraco.Courier.Core.Enums;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Umbraco7.UaaS.Resolvers {
    public class ProductItemResolver : PropertyDataResolverProvider {
        /// <summary>
        /// Returns an empty alias instead of naming a property editor.
        /// </summary>
        public override string EditorAlias { get { return string.Empty; } }

        public override bool ShouldExecute(Item item, ItemEvent itemEvent) {
            using (new DisposableThreadLifestyleScope()) {
                return ObjectFactory.Instance.Resolve<ICourierItemResolver>("UaaS.Resolver.Product").ShouldExecute(item, itemEvent);
            } 
        }

        public override void Packaging(Item item) {
            using (new DisposableThreadLifestyleScope()) {
                ObjectFactory.Instance.Resolve<ICourierItemResolver>("UaaS.Resolver.Product").Packaging(item);
            } 
        }
    }
}
