/*
 * Deletes the given data type through its own Delete call and always reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Definitions
{
    public class DeleteDataTypeTask : IPipelineTask<DataType>
    {
        public PipelineExecutionResult Execute(DataType subject)
        {
            subject.Delete();
            return PipelineExecutionResult.Success;
        }
    }
}
