/*
 * Runs as a pipeline step for a data type and signals that the matching DataTypeItem has changed,
 * passing the data type's identifier and name. It always reports success.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Umbraco7.Managers;
using ZenvaLix.Umbraco7.UaaS.Deserializers;
using ZenvaLix.Umbraco7.UaaS.Exceptions;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Signals;

namespace ZenvaLix.Umbraco7.UaaS.Tasks
{
	public class AddDataTypeToUaasCacheTask : IPipelineTask<DataType>
	{
		private readonly IItemIdentifierFactory _itemIdentifierFactory;
		private readonly IItemChangedSignaller _eventManager;

		public AddDataTypeToUaasCacheTask(IItemIdentifierFactory itemIdentifierFactory, IItemChangedSignaller eventManager)
		{
			_itemIdentifierFactory = itemIdentifierFactory;
			_eventManager = eventManager;
		}

		public PipelineExecutionResult Execute (DataType subject)
		{
			// The identifier factory turns the entity into the id that the signaller receives, and
			// the name goes along as the display label.
			_eventManager.ItemChanged<DataTypeItem>(_itemIdentifierFactory.From(subject), subject.Name);
			return PipelineExecutionResult.Success;
		}
	}
}
