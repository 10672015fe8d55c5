/*
 * Pipeline step that deletes the given product through its own Delete method, then returns
 * Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.ProductDelete
{
	using ZenvaLix.EntitiesV2;

	public class DeleteProductTask : IPipelineTask<Product>
	{
	    public PipelineExecutionResult Execute(Product subject)
		{
			subject.Delete();

			return PipelineExecutionResult.Success;
		}
	}
}
