/*
 * Pipeline step that refreshes audit modified data on a product and then on each of its variants,
 * with one updater call per entity.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductSave
{
	using ZenvaLix.EntitiesV2;
	using ZenvaLix.EntitiesV2.Revisions;

	public class UpdateProductRevisionTask : IPipelineTask<Product>
	{
		private readonly IUpdateAuditModifiedData _updater;

		public UpdateProductRevisionTask(IUpdateAuditModifiedData updater)
		{
			_updater = updater;
		}

	    public PipelineExecutionResult Execute(Product subject)
		{
			_updater.Update(subject);

			// A product with two variants gets three updater calls: itself first, then each
			// variant.
			foreach (var variant in subject.Variants)
			{
				_updater.Update(variant);
			}

			return PipelineExecutionResult.Success;
		}
	}
}
