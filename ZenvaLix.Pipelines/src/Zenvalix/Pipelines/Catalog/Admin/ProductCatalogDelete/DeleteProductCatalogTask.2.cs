/*
 * Pipeline step that deletes the given product catalog through its own Delete method, then returns
 * Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogDelete
{
	using ZenvaLix.EntitiesV2;

	public class DeleteProductCatalogTask : IPipelineTask<ProductCatalog>
	{
	    public PipelineExecutionResult Execute(ProductCatalog subject)
		{
			subject.Delete();

			return PipelineExecutionResult.Success;
		}
	}
}
