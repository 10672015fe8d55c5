/*
 * Payment method existence check scoped by both a Guid and a legacy store id.
 */
using System;
using System.Threading;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface IPaymentMethodRepository
    {
        bool Exists(Guid paymentMethodId, int legacyStoreId, CancellationToken cancellationToken);
    }
}
