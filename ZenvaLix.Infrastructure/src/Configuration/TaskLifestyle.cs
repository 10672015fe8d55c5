using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading.Tasks;
using Castle.MicroKernel.Lifestyle.Scoped;

namespace ZenvaLix.Infrastructure.Configuration
{
    public static class TaskLifestyle
    {
        /// <summary>
        /// Keys are task ids; ids can be reused, so entries depend on cleanup when each task ends.
        /// </summary>
        static readonly ConcurrentDictionary<int, ILifetimeScope> Items = new ConcurrentDictionary<int, ILifetimeScope>();

        /// <summary>
        /// GetScope will always return a scope regardless of wheter or not there is an ILifetimeScope for this tasklifestyle. By using GetOrAdd on the ConcurrentDictionary we ensure that we get a scope for the executing task.
        /// </summary>
        public static ILifetimeScope GetScope()
        {
            // Throws outside a task, because GetCurrentTaskId requires Task.CurrentId.
            return Items.GetOrAdd(GetCurrentTaskId(), CreateNewLifetimeScopeAndAddCleanupCode);
        }

        /// <summary>
        /// Does nothing outside a task or when no scope exists for it.
        /// </summary>
        public static void YieldScope()
        {
            var currentTaskId = Task.CurrentId;

            if (currentTaskId.HasValue)
            {
                ILifetimeScope lifetimeScope;
                Items.TryRemove(currentTaskId.Value, out lifetimeScope);
                if (lifetimeScope != null)
                {
                    lifetimeScope.Dispose();
                }
            }
        }

        private static int GetCurrentTaskId()
        {
            var currentTaskId = Task.CurrentId;
            if (currentTaskId.HasValue)
            {
                return currentTaskId.Value;
            }
            throw new InvalidOperationException("Trying to get the current task id with being in a task context.");
        }

        private static Task GetCurrentTask()
        {
            PropertyInfo currentTaskProperty;

            // Reads a non-public Task property by reflection to get the running Task object, which
            // the public API gives only as an id.
            currentTaskProperty = typeof(Task).GetProperty("InternalCurrent", BindingFlags.Static | BindingFlags.NonPublic);

            if (currentTaskProperty == null)
            {
                throw new Exception("Could not find the expected property 'InternalCurrent' from the type 'Task'");
            }

            return (Task)currentTaskProperty.GetValue(null, null);
        }

        /// <summary>
        /// Here we execute two steps. 
        /// 1) Create a new LifetimeScope 
        /// 2) Add a cleanup code to execute once the executing task is finished.
        /// </summary>
        private static ILifetimeScope CreateNewLifetimeScopeAndAddCleanupCode(int id)
        {
            var currentTask = GetCurrentTask();

            // When the task is found, its continuation disposes the scope after it finishes;
            // otherwise the scope lasts until YieldScope.
            if (currentTask != null)
            {
                // GetOrAdd may call this factory more than once under contention, adding extra
                // continuations; those find nothing left to remove and return.
                currentTask.ContinueWith(DisposeLifetimeScopeForTask);
            }

            return new DefaultLifetimeScope();
        }

        /// <summary>
        /// Well here is a direct use of the task parameter. It will just clean up after itself when the task is ending.
        /// </summary>
        private static void DisposeLifetimeScopeForTask(Task task)
        {
            // Uses the finished task's id, which matches the id the scope was stored under.
            var id = task.Id;
            ILifetimeScope lifetimeScope;

            Items.TryRemove(id, out lifetimeScope);

            if (lifetimeScope == null)
            {
                return;
            }
            lifetimeScope.Dispose();
        }
    }
}
