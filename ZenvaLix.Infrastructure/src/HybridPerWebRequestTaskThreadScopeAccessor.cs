/*
 * Picks a lifetime scope for scoped components by checking three contexts in order: a web request
 * once the per-web-request module is initialized, otherwise the currently running task, otherwise
 * the current thread. Each context has its own accessor, created with this instance and disposed
 * together with it.
 */
using Castle.MicroKernel.Context;
using Castle.MicroKernel.Lifestyle;
using Castle.MicroKernel.Lifestyle.Scoped;
using System.Reflection;
using System.Threading.Tasks;
using ZenvaLix.Infrastructure.Environment;

namespace ZenvaLix.Infrastructure
{
    /// <summary>
    /// Uses the web request scope when running in an initialized web context,
    /// otherwise the task scope when running inside a task, otherwise the thread scope.
    /// </summary>
    internal class HybridPerWebRequestTaskThreadScopeAccessor : IScopeAccessor
    {
        /// <summary>
        /// Reflection reads the module's non-public static initialized flag; the field lookup is
        /// done once for the type.
        /// </summary>
        private static readonly FieldInfo InitializedFieldInfo = typeof(PerWebRequestLifestyleModule).GetField("initialized", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField);

        private readonly IScopeAccessor _webRequestScopeAccessor = new WebRequestScopeAccessor();
        private readonly IScopeAccessor _taskScopeAccessor = new TaskScopeAccessor();
        private readonly IScopeAccessor _threadScopeAccessor = new ThreadScopeAccessor();

        private static bool IsInitialized
        {
            get { return (bool)InitializedFieldInfo.GetValue(null); }
        }

        public ILifetimeScope GetScope(CreationContext context)
        {
            var inspector = new WebRuntimeInspector();
            // The web scope needs both a web context and an initialized module; if either check
            // fails, the call falls through to the task or thread scope.
            if (inspector.IsWebContext() && IsInitialized)
                return _webRequestScopeAccessor.GetScope(context);

            // Task.CurrentId has a value only while code runs inside a task, so a call made from a
            // task outside a web request gets a per-task scope.
            if (Task.CurrentId.HasValue)
                return _taskScopeAccessor.GetScope(context);

            return _threadScopeAccessor.GetScope(context);
        }

        public void Dispose()
        {
            _webRequestScopeAccessor.Dispose();
            _taskScopeAccessor.Dispose();
            _threadScopeAccessor.Dispose();
        }
    }
}
