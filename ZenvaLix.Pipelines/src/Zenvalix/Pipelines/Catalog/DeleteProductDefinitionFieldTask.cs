/*
 * Removes a field from its owning product definition, then runs the injected save-definition
 * pipeline on that definition and returns that pipeline's result.
 */
using System.Collections.Generic;
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Pipelines.Catalog
{
    public class DeleteProductDefinitionFieldTask : IPipelineTask<ProductDefinitionField>
    {
        private readonly IPipeline<IDefinition> _saveDefinitionPipeline;

        public DeleteProductDefinitionFieldTask(IPipeline<IDefinition> saveDefinitionPipeline)
        {
            _saveDefinitionPipeline = saveDefinitionPipeline;
        }

        public PipelineExecutionResult Execute(ProductDefinitionField subject)
        {
            var definition = subject.ProductDefinition;
            // The removal has to come before the save so that the definition being saved no longer
            // holds the field.
            definition.ProductDefinitionFields.Remove(subject);

            return _saveDefinitionPipeline.Execute(definition);
        }
    }
}
