/*
 * Pipeline step that passes the product catalog group to an injected audit updater so its modified
 * data is refreshed, then returns Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogGroupSave
{
	using ZenvaLix.EntitiesV2;
	using ZenvaLix.EntitiesV2.Revisions;

	public class UpdateProductCatalogGroupRevisionTask : IPipelineTask<ProductCatalogGroup>
	{
		/// <summary>
		/// Set once by the constructor and shared by every Execute call.
		/// </summary>
		private readonly IUpdateAuditModifiedData _updater;

		public UpdateProductCatalogGroupRevisionTask(IUpdateAuditModifiedData updater)
		{
			_updater = updater;
		}

	    public PipelineExecutionResult Execute(ProductCatalogGroup subject)
		{
			_updater.Update(subject);
            return PipelineExecutionResult.Success;
		}
	}
}
