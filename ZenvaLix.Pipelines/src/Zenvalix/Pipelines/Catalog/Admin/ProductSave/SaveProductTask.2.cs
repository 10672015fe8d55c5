/*
 * Pipeline step that saves a product through an injected product repository rather than a method
 * on the entity, then returns Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductSave
{
	using ZenvaLix.EntitiesV2;

	public class SaveProductTask : IPipelineTask<Product>
	{
		private readonly IRepository<Product> _productRepository;

		public SaveProductTask(IRepository<Product> productRepository)
		{
			_productRepository = productRepository;
		}

	    public PipelineExecutionResult Execute(Product subject)
		{
			_productRepository.Save(subject);

			return PipelineExecutionResult.Success;
		}
	}
}
