/*
 * Pipeline step that saves the given product catalog through its own Save method, then returns
 * Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogSave
{
	using ZenvaLix.EntitiesV2;

	public class SaveProductCatalogTask : IPipelineTask<ProductCatalog>
	{
	    public PipelineExecutionResult Execute(ProductCatalog subject)
		{
			subject.Save();

			return PipelineExecutionResult.Success;
		}
	}
}
