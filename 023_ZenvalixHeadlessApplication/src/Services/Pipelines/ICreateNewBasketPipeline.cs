using System.Threading;
using Zenvalix.Headless.Domain;

namespace Zenvalix.Headless.Application.Services.Pipelines
{
    /// <summary>
    /// Step that creates a basket.
    /// </summary>
    public interface ICreateNewBasketPipeline
    {
        CreateNewBasketOutput Execute(CreateNewBasketInput input, CancellationToken token);
    }
}
