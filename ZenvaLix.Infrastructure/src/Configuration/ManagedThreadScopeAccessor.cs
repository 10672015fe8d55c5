/*
 * Adapts ManagedThreadLifestyle to IScopeAccessor. GetScope returns the calling thread's scope,
 * and Dispose releases only the calling thread's scope.
 */
using Castle.MicroKernel;
using Castle.MicroKernel.Context;
using Castle.MicroKernel.Lifestyle.Scoped;

namespace ZenvaLix.Infrastructure.Configuration 
{
    public class ManagedThreadScopeAccessor : IScopeAccessor
    {
        public void Dispose()
        {
            ManagedThreadLifestyle.ReleaseManagedThreadComponents();
        }

        public ILifetimeScope GetScope(CreationContext context)
        {
            return ManagedThreadLifestyle.GetScope();
        }
    }
}
