/*
 * Pipeline step that signals a Courier item change for a definition, choosing the item type from
 * the subject's runtime class. A ProductDefinition is signalled as a ProductDefinitionItem, and a
 * Definition is signalled as a DefinitionItem. A subject of neither class produces no signal but
 * still reports success.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Pipelines;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Signals;

namespace ZenvaLix.Umbraco7.UaaS.Tasks {
    public class AddDefinitionToUaasCacheTask : IPipelineTask<IDefinition> {
        private readonly IItemIdentifierFactory _itemIdentifierFactory;
        private readonly IItemChangedSignaller _eventManager;

        public AddDefinitionToUaasCacheTask(IItemIdentifierFactory itemIdentifierFactory, IItemChangedSignaller eventManager) {
            _itemIdentifierFactory = itemIdentifierFactory;
            _eventManager = eventManager;
        }
        public PipelineExecutionResult Execute(IDefinition subject) {
            if (subject as ProductDefinition != null) {
                _eventManager.ItemChanged<ProductDefinitionItem>(_itemIdentifierFactory.From(subject as ProductDefinition), (subject as ProductDefinition).Name);
            }

            // This is a separate if, not an else if, so an object that is both a ProductDefinition
            // and a Definition would be signalled twice.
            if (subject as Definition != null) {
                _eventManager.ItemChanged<DefinitionItem>(_itemIdentifierFactory.From(subject as Definition), (subject as Definition).Name);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
