/*
 * Pipeline executed with a CreatePaymentInput that returns CreatePaymentOutput, with cancellation
 * support.
 */
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services.Pipelines
{
    public interface ICreatePaymentPipeline
    {
        CreatePaymentOutput Execute(CreatePaymentInput input, CancellationToken cancellationToken);
    }
}
