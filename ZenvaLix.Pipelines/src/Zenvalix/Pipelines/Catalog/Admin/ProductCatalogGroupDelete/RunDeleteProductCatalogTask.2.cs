/*
 * Pipeline step for a catalog group that runs the separate product catalog delete pipeline once
 * for each catalog in the group, so every catalog gets that pipeline's full handling.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogGroupDelete
{
	using ZenvaLix.EntitiesV2;

	public class RunDeleteProductCatalogTask : IPipelineTask<ProductCatalogGroup>
	{
		private readonly IPipeline<ProductCatalog> _deleteProductCatalogPipeline;

		public RunDeleteProductCatalogTask(IPipeline<ProductCatalog> deleteProductCatalogPipeline)
		{
			_deleteProductCatalogPipeline = deleteProductCatalogPipeline;
		}

	    public PipelineExecutionResult Execute(ProductCatalogGroup productCatalogGroup)
		{
			foreach (var productCatalog in productCatalogGroup.ProductCatalogs)
			{
				// The inner result is not checked, and a group with no catalogs skips the loop;
				// both still return Success.
				_deleteProductCatalogPipeline.Execute(productCatalog);
			}

			return PipelineExecutionResult.Success;
		}
	}
}
