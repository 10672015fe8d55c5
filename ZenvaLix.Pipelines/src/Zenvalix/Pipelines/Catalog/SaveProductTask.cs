/*
 * Saves the given product through its own Save method and reports success.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog
{
    public class SaveProductTask : IPipelineTask<Product>
    {
        public PipelineExecutionResult Execute(Product subject)
        {
            subject.Save();

            return PipelineExecutionResult.Success;
        }
    }
}
