/*
 * Pipeline step that persists a product through the injected product repository and then always
 * reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductSave
{
    public class SaveProductTask : IPipelineTask<Product>
    {
        private readonly IRepository<Product> _productRepository;

        public SaveProductTask(IRepository<Product> productRepository)
        {
            _productRepository = productRepository;
        }

        public PipelineExecutionResult Execute(Product subject)
        {
            // Unlike the other save steps, the repository stores the product rather than a method
            // on the product itself.
            _productRepository.Save(subject);

            return PipelineExecutionResult.Success;
        }
    }
}
