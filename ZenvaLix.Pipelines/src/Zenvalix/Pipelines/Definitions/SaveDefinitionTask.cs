/*
 * Saves a definition by calling Save on whichever of the two concrete types it is; other
 * implementations of the interface are skipped, but success is still returned.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Pipelines.Definitions
{
    public class SaveDefinitionTask : IPipelineTask<IDefinition>
    {
        public PipelineExecutionResult Execute(IDefinition subject)
        {
            var productDefinition = subject as ProductDefinition;
            if (productDefinition != null)
            {
                productDefinition.Save();
            }
            var definition = subject as Definition;
            if(definition != null)
            {
                definition.Save();
            }
            return PipelineExecutionResult.Success;
        }
    }
}
