/*
 * Releases the calling thread's managed-thread scope both on construction and on Dispose. A using
 * block therefore starts with a fresh per-thread scope and disposes whatever was resolved inside
 * it.
 */
using System;

namespace ZenvaLix.Infrastructure.Configuration 
{
    public class DisposableThreadLifestyleScope : IDisposable
    {
        public DisposableThreadLifestyleScope()
        {
            ManagedThreadLifestyle.ReleaseManagedThreadComponents();
        }

        public void Dispose()
        {
            ManagedThreadLifestyle.ReleaseManagedThreadComponents();
        }
    }
}
