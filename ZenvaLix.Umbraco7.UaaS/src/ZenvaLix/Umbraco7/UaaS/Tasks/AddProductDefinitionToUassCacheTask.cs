/*
 * Pipeline step that sends a product definition to the cache through the shared event manager,
 * keyed by its Guid and the product definition provider id and labelled with its name. It always
 * reports success.
 */
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Umbraco7.UaaS.Managers;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Tasks
{
    public class AddProductDefinitionToUassCacheTask : IPipelineTask<ProductDefinition>
    {
        public PipelineExecutionResult Execute(ProductDefinition subject)
        {
            ZenvaLixEventManager.Instance.AddToCache<ProductDefinitionItem>(
                new ItemIdentifier(subject.Guid.ToString(), ItemProviderIds.ItemProviderProductDefinitionId), subject.Name);
            return PipelineExecutionResult.Success;
        }
    }
}
