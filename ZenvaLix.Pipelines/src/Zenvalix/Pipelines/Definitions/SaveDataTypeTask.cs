/*
 * Saves the given data type through its own Save call and always reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Definitions
{
    public class SaveDataTypeTask : IPipelineTask<DataType>
    {
        public PipelineExecutionResult Execute(DataType subject)
        {
            subject.Save();
            return PipelineExecutionResult.Success;
        }
    }
}
