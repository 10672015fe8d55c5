/*
 * Pipeline step that deletes the given product by calling its own Delete method, then always
 * reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductDelete
{
    public class DeleteProductTask : IPipelineTask<Product>
    {        
        public PipelineExecutionResult Execute(Product subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
