/*
 * Pipeline step that deletes the given product catalog group through its own Delete method, then
 * returns Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogGroupDelete
{
	using ZenvaLix.EntitiesV2;
	
	public class DeleteProductCatalogGroupTask : IPipelineTask<ProductCatalogGroup>
	{
	    public PipelineExecutionResult Execute(ProductCatalogGroup subject)
		{
			subject.Delete();

			return PipelineExecutionResult.Success;
		}
	}
}
