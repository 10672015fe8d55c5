/*
 * Saves a product definition field by running the injected save-definition pipeline on the field's
 * owning definition and returning that pipeline's result.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Pipelines.Catalog
{
    public class SaveProductDefinitionFieldTask : IPipelineTask<ProductDefinitionField>
    {
        private readonly IPipeline<IDefinition> _saveDefinitionPipeline;

        public SaveProductDefinitionFieldTask(IPipeline<IDefinition> saveDefinitionPipeline)
        {
            _saveDefinitionPipeline = saveDefinitionPipeline;
        }

        public PipelineExecutionResult Execute(ProductDefinitionField subject)
        {
            return _saveDefinitionPipeline.Execute(subject.ProductDefinition);
        }
    }
}
