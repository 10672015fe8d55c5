/*
 * Pipeline step that builds the Courier identifier for each data type passed through it. It then
 * signals that the matching DataTypeItem changed, labelled with the data type's name.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Signals;

namespace ZenvaLix.Umbraco7.UaaS.Tasks {
    public class AddDataTypeToUaasCacheTask : IPipelineTask<DataType> {
        private readonly IItemIdentifierFactory _itemIdentifierFactory;
        private readonly IItemChangedSignaller _eventManager;

        public AddDataTypeToUaasCacheTask(IItemIdentifierFactory itemIdentifierFactory, IItemChangedSignaller eventManager) {
            _itemIdentifierFactory = itemIdentifierFactory;
            _eventManager = eventManager;
        }
        /// <summary>
        /// Always returns success. An exception from the factory or the signaller propagates out of
        /// the method and is not turned into a failed result.
        /// </summary>
        public PipelineExecutionResult Execute(DataType subject) {
            
            _eventManager.ItemChanged<DataTypeItem>(_itemIdentifierFactory.From(subject), subject.Name);

            return PipelineExecutionResult.Success;
        }
    }
}
