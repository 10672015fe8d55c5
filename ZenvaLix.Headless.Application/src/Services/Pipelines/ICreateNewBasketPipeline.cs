/*
 * Pipeline executed with a CreateNewBasketInput that returns CreateNewBasketOutput, honouring a
 * cancellation token.
 */
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services.Pipelines
{
    public interface ICreateNewBasketPipeline
    {
        CreateNewBasketOutput Execute(CreateNewBasketInput input, CancellationToken token);
    }
}
