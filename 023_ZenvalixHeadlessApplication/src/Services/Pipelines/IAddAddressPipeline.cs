using System.Threading;
using Zenvalix.Headless.Domain;

namespace Zenvalix.Headless.Application.Services.Pipelines
{
    /// <summary>
    /// Step that adds an address.
    /// </summary>
    public interface IAddAddressPipeline
    {
        AddAddressOutput Execute(AddPipelineAddressInput input, CancellationToken token);
    }
}
