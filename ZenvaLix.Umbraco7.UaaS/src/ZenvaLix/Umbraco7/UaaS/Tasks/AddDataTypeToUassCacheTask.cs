/*
 * Pipeline step that sends a data type to the cache through the shared event manager, keyed by its
 * Guid and the data type provider id and labelled with its name. It always reports success.
 */
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Umbraco7.UaaS.Managers;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Tasks
{
    public class AddDataTypeToUassCacheTask : IPipelineTask<DataType>
    {
        public PipelineExecutionResult Execute(DataType subject)
        {
            ZenvaLixEventManager.Instance.AddToCache<DataTypeItem>(new ItemIdentifier(subject.Guid.ToString(), ItemProviderIds.ItemProviderDataTypeId), subject.Name);
            return PipelineExecutionResult.Success;
        }
    }
}
