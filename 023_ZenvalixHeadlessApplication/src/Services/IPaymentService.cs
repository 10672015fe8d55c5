using System.Threading;
using Zenvalix.Headless.Domain;

namespace Zenvalix.Headless.Application.Services
{
    /// <summary>
    /// Creates a payment for a basket.
    /// </summary>
    public interface IPaymentService
    {
        CreatePaymentOutput Create(CreatePaymentInput input, CancellationToken cancellationToken);
    }
}
