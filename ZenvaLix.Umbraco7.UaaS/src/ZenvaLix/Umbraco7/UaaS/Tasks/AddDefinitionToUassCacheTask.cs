/*
 * Pipeline step that sends a definition to the cache through the shared event manager, keyed by
 * its Guid and the definition provider id and labelled with its name. It always reports success.
 */
using System;
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Umbraco7.UaaS.Managers;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Tasks
{
    public class AddDefinitionToUassCacheTask : IPipelineTask<Definition>
    {
        public PipelineExecutionResult Execute(Definition subject)
        {
            ZenvaLixEventManager.Instance.AddToCache<DefinitionItem>(new ItemIdentifier(subject.Guid.ToString(), ItemProviderIds.ItemProviderDefinitionId), subject.Name);
            return PipelineExecutionResult.Success;
        }
    }
}
