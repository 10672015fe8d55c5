/*
 * Exists takes both store ids directly, while Get takes its filters in one PaymentMethodsInput;
 * neither member depends on calling the other first.
 */
using System;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    /// <summary>
    /// Payment method lookups scoped by store.
    /// </summary>
    public interface IPaymentMethodService
    {
        bool Exists(Guid paymentMethodId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken);
        PaymentMethodsOutput Get(PaymentMethodsInput paymentMethodsInput, CancellationToken token);
    }
}
