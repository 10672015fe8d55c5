/*
 * Pipeline executed with an AddToBasketInput that returns AddToBasketOutput, honouring a
 * cancellation token.
 */
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services.Pipelines
{
    public interface IAddToBasketPipeline
    {
        AddToBasketOutput Execute(AddToBasketInput request, CancellationToken token);
    }
}
