/*
 * Creates a payment from a CreatePaymentInput, returning CreatePaymentOutput, with cancellation
 * support.
 */
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    public interface IPaymentService
    {
        CreatePaymentOutput Create(CreatePaymentInput input, CancellationToken cancellationToken);
    }
}
