/*
 * Keeps one lifetime scope per running task, keyed by task id. The first scope request inside a
 * task creates a scope and attaches a continuation to that task. Later requests in the same task
 * share that scope. When the task finishes, the continuation removes and disposes the scope.
 * Disposing the accessor disposes whatever scopes remain and empties the store.
 */
using Castle.MicroKernel.Context;
using Castle.MicroKernel.Lifestyle.Scoped;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ZenvaLix.Infrastructure
{
    /// <summary>
    /// This class is inspired by the Castle.MicroKernel.Lifestyle.ThreadScopeAccessor.
    /// It's responsible for storing lifetime scopes for tasks (and cleaning them up when tasks have finished).
    /// </summary>
    public class TaskScopeAccessor : IScopeAccessor
    {

        private readonly ConcurrentDictionary<int, ILifetimeScope> _items =
            new ConcurrentDictionary<int, ILifetimeScope>();

        protected virtual int GetCurrentTaskId()
        {
            if (Task.CurrentId != null)
                return Task.CurrentId.Value;

            throw new InvalidOperationException("Trying to get the current task id with being in a task context.");
        }

        /// <summary>
        /// Reflection reads Task's non-public static InternalCurrent property to get the running
        /// Task object itself, which the id alone cannot give. It throws if the property is not
        /// found.
        /// </summary>
        protected virtual Task GetCurrentTask()
        {
            PropertyInfo internalCurrentPropertyInfo = typeof(Task).GetProperty("InternalCurrent", BindingFlags.NonPublic | BindingFlags.Static);

            if (internalCurrentPropertyInfo == null)
                throw new Exception("Could not find the expected property 'InternalCurrent' from the type 'Task'");

            return (Task)internalCurrentPropertyInfo.GetValue(null, null);
        }

        /// <summary>
        /// GetOrAdd calls this when the id has no scope yet. For example, the first call in task 7
        /// stores a new scope under 7 and schedules its disposal for when task 7 completes.
        /// </summary>
        protected virtual ILifetimeScope CreateNewLifetimeScopeAndAddCleanupCode(int id)
        {
            Task mainTask = GetCurrentTask();
            mainTask.ContinueWith(DisposeLifetimeScopeForTask);

            return new DefaultLifetimeScope();
        }

        protected virtual void DisposeLifetimeScopeForTask(Task task)
        {
            // The continuation receives the finished task, whose Id is the key its scope was
            // stored under. If nothing is stored for it, there is nothing to dispose.
            int id = task.Id;

            ILifetimeScope value;
            _items.TryRemove(id, out value);
            if (value == null)return;

            value.Dispose();
        }

        public ILifetimeScope GetScope(CreationContext context)
        {
            // This throws InvalidOperationException outside any task, so callers must already be
            // in a task context.
            int taskId = GetCurrentTaskId();
            return _items.GetOrAdd(taskId, CreateNewLifetimeScopeAndAddCleanupCode);
        }

        public void Dispose()
        {
            foreach (ILifetimeScope item in _items.Values.Reverse())
                item.Dispose();

            _items.Clear();
        }
    }
}
