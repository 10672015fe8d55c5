/*
 * Deletes a definition through the repository that matches its concrete type, and reports success
 * whether or not either type matched.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Pipelines.Definitions
{
    public class DeleteDefinitionTask : IPipelineTask<IDefinition>
    {
        /// <summary>
        /// Each injected repository handles exactly one concrete definition type.
        /// </summary>
        readonly IRepository<Definition> _definitionRepository;
        readonly IRepository<ProductDefinition> _productDefinitionRepository;

        public DeleteDefinitionTask(IRepository<Definition> definitionRepository, IRepository<ProductDefinition> productDefinitionRepository)
        {
            _definitionRepository = definitionRepository;
            _productDefinitionRepository = productDefinitionRepository;
        }

        public PipelineExecutionResult Execute(IDefinition subject)
        {
            // The two type checks run independently, so a subject that is neither Definition nor
            // ProductDefinition is left untouched but still returns success.
            var definition = subject as Definition;
            if(definition != null)
            {
                _definitionRepository.Delete(definition);
            }

            var productDefinition = subject as ProductDefinition;
            if(productDefinition != null)
            {
                _productDefinitionRepository.Delete(productDefinition);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
