/*
 * Adapts TaskLifestyle to IScopeAccessor, keyed by the current task. GetScope throws
 * InvalidOperationException outside a task, while Dispose then does nothing.
 */
using Castle.MicroKernel.Context;
using Castle.MicroKernel.Lifestyle.Scoped;

namespace ZenvaLix.Infrastructure.Configuration
{
    public class TaskScopeAccessor : IScopeAccessor
    {
        public void Dispose()
        {
            TaskLifestyle.YieldScope();
        }

        public ILifetimeScope GetScope(CreationContext context)
        {
            return TaskLifestyle.GetScope();
        }
    }
}
