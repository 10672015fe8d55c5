/*
 * Pipeline step that sends a product to the cache through the shared event manager, keyed by its
 * Guid and the product provider id and labelled with its name. It always reports success.
 */
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Umbraco7.UaaS.Managers;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Tasks
{
    public class AddProductToUassCacheTask : IPipelineTask<Product>
    {
        public PipelineExecutionResult Execute(Product subject)
        {
            ZenvaLixEventManager.Instance.AddToCache<ProductItem>(new ItemIdentifier(subject.Guid.ToString(), ItemProviderIds.ItemProviderProductId), subject.Name);
            return PipelineExecutionResult.Success;
        }
    }
}
