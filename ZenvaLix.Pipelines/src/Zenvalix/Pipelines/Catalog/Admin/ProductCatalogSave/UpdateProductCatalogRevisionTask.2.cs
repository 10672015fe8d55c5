/*
 * Pipeline step that passes the product catalog to an injected audit updater so its modified data
 * is refreshed, then returns Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogSave
{
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.EntitiesV2.Revisions;

    public class UpdateProductCatalogRevisionTask : IPipelineTask<ProductCatalog>
	{
		/// <summary>
		/// Set once by the constructor and shared by every Execute call.
		/// </summary>
		private readonly IUpdateAuditModifiedData _updater;

		public UpdateProductCatalogRevisionTask(IUpdateAuditModifiedData updater)
		{
			_updater = updater;
		}

	    public PipelineExecutionResult Execute(ProductCatalog subject)
		{
			_updater.Update(subject);
			return PipelineExecutionResult.Success;
		}
	}
}
