using System.Threading;
using Zenvalix.Headless.Domain;

namespace Zenvalix.Headless.Application.Services.Pipelines
{
    /// <summary>
    /// Step that creates a payment.
    /// </summary>
    public interface ICreatePaymentPipeline
    {
        CreatePaymentOutput Execute(CreatePaymentInput input, CancellationToken cancellationToken);
    }
}
