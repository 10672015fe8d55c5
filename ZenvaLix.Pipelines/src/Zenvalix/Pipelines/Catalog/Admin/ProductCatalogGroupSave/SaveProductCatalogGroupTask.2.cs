/*
 * Pipeline step that saves the given product catalog group through its own Save method, then
 * returns Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogGroupSave
{
	using ZenvaLix.EntitiesV2;

	public class SaveProductCatalogGroupTask : IPipelineTask<ProductCatalogGroup>
	{
	    public PipelineExecutionResult Execute(ProductCatalogGroup subject)
		{
			subject.Save();

			return PipelineExecutionResult.Success;
		}
	}
}
