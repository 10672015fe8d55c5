using System;

namespace ZenvaLix.Headless.Common.Disposeables
{
    /// <summary>
    /// Dispose pattern: Dispose() and the finalizer both hand on to Dispose(isFinalizing).
    /// </summary>
    public abstract class DisposableBase : IDisposable
    {
        ~DisposableBase() => Dispose(true);

        public void Dispose()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool isFinalizing);
    }
}
