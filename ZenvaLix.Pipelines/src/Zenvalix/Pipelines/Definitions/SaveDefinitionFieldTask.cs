/*
 * Saving a field becomes saving its parent definition: the field's owner is looked up and handed
 * to the injected definition save pipeline, whose result becomes this task's result.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Pipelines.Definitions
{
    public class SaveDefinitionFieldTask : IPipelineTask<IDefinitionField>
    {
        readonly IPipeline<IDefinition> _saveDefinitionPipeline;

        public SaveDefinitionFieldTask(IPipeline<IDefinition> saveDefinitionPipeline)
        {
            _saveDefinitionPipeline = saveDefinitionPipeline;
        }

        public PipelineExecutionResult Execute(IDefinitionField subject)
        {
            IDefinition definition = GetParentDefinition(subject);
            return _saveDefinitionPipeline.Execute(definition);
        }

        /// <summary>
        /// Product definition fields are checked first, and a field of any other type yields null,
        /// which is then passed to the pipeline unchanged.
        /// </summary>
        IDefinition GetParentDefinition(IDefinitionField subject)
        {
            var productDefinitionField = subject as ProductDefinitionField;
            if(productDefinitionField != null)
            {
                return productDefinitionField.ProductDefinition;
            }
            var definitionField = subject as DefinitionField;
            if(definitionField != null)
            {
                return definitionField.Definition;
            }
            return null;
        }
    }
}
