/*
 * Keeps one Windsor lifetime scope per managed thread id in a static concurrent dictionary.
 * GetScope creates the calling thread's scope on first use and returns the same instance
 * afterwards. ReleaseManagedThreadComponents removes and disposes it.
 */
using System.Collections.Concurrent;
using System.Threading;
using Castle.MicroKernel.Lifestyle.Scoped;

namespace ZenvaLix.Infrastructure.Configuration 
{
    public static class ManagedThreadLifestyle
    {
        private static readonly ConcurrentDictionary<int, ILifetimeScope> Items = new ConcurrentDictionary<int, ILifetimeScope>();

        public static void ReleaseManagedThreadComponents()
        {
            ILifetimeScope lifetimeScope;
            // Removing before disposing means the next GetScope on this thread gets a new scope. A
            // thread with no scope is a no-op.
            Items.TryRemove(GetCurrentThreadId(), out lifetimeScope);
            if (lifetimeScope != null)
                lifetimeScope.Dispose();
        }

        public static ILifetimeScope GetScope()
        {
            return Items.GetOrAdd(GetCurrentThreadId(), CreateNewLifetimeScope);
        }

        static int GetCurrentThreadId()
        {
            return Thread.CurrentThread.ManagedThreadId;
        }

        static ILifetimeScope CreateNewLifetimeScope(int id)
        {
            return new DefaultLifetimeScope();
        }
    }
}
