/*
 * Pipeline step that deletes the incoming ProductRelationType through a repository supplied at
 * construction and reports success; the repository field is its only state.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Settings.Admin.ProductRelationTypeTasks
{
    /// <summary>
    /// Pipeline task used to Delete <see cref="ProductRelationType"/> to Zenvalix database.
    /// </summary>
    public class DeleteProductRelationTypeTask : IPipelineTask<ProductRelationType>
    {
        private readonly IRepository<ProductRelationType> _productRelationTypeRepository;

        public DeleteProductRelationTypeTask(IRepository<ProductRelationType> productRelationTypeRepository)
        {
            _productRelationTypeRepository = productRelationTypeRepository;
        }

        public PipelineExecutionResult Execute(ProductRelationType productRelationType)
        {
            // The entity is passed through unchanged, with no lookup or validation before the
            // delete call.
            _productRelationTypeRepository.Delete(productRelationType);

            return PipelineExecutionResult.Success;
        }
    }
}
