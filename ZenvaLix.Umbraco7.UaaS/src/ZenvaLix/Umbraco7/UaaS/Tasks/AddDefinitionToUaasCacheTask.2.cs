/*
 * Runs as a pipeline step for a definition and signals a change for the matching Courier item
 * type. A ProductDefinition signals a ProductDefinitionItem and a Definition signals a
 * DefinitionItem, each with its identifier and name. The step succeeds whatever the subject is.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Pipelines;
using ZenvaLix.Umbraco7.Managers;
using ZenvaLix.Umbraco7.UaaS.Deserializers;
using ZenvaLix.Umbraco7.UaaS.Exceptions;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Signals;

namespace ZenvaLix.Umbraco7.UaaS.Tasks
{
	public class AddDefinitionToUaasCacheTask : IPipelineTask<IDefinition>
	{
		private readonly IItemIdentifierFactory _itemIdentifierFactory;
		private readonly IItemChangedSignaller _eventManager;

		public AddDefinitionToUaasCacheTask(IItemIdentifierFactory itemIdentifierFactory, IItemChangedSignaller eventManager)
		{
			_itemIdentifierFactory = itemIdentifierFactory;
			_eventManager = eventManager;
		}

		public PipelineExecutionResult Execute (IDefinition subject)
		{
			// Two independent as-casts are used rather than an else-if, so each matching type
			// signals on its own.
			ProductDefinition productDefinition = subject as ProductDefinition;
			if (productDefinition != null)
			{
				_eventManager.ItemChanged<ProductDefinitionItem>(_itemIdentifierFactory.From(productDefinition), productDefinition.Name);
			}

			Definition definition = subject as Definition;
			if (definition != null)
			{
				_eventManager.ItemChanged<DefinitionItem>(_itemIdentifierFactory.From(definition), definition.Name);
			}

			// A subject that matches neither type signals nothing but still reports success.
			return PipelineExecutionResult.Success;
		}
	}
}
