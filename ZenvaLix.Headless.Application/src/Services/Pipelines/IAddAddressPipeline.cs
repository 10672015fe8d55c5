/*
 * Single-step pipeline that turns an AddPipelineAddressInput into an AddAddressOutput, with
 * cancellation.
 */
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services.Pipelines
{
    public interface IAddAddressPipeline
    {
        AddAddressOutput Execute(AddPipelineAddressInput input, CancellationToken token);
    }
}
