/*
 * Windsor scope accessor that picks one of three scopes at resolve time. It uses the web-request
 * scope in a web context once the per-web-request module is initialized. Otherwise it uses the
 * current task's scope inside a task, and otherwise the calling thread's scope. Dispose passes on
 * to all three accessors.
 */
using System.Reflection;
using System.Threading.Tasks;
using Castle.MicroKernel.Context;
using Castle.MicroKernel.Lifestyle;
using Castle.MicroKernel.Lifestyle.Scoped;
using ZenvaLix.Infrastructure.Environment;

namespace ZenvaLix.Infrastructure.Configuration 
{
    internal class HybridPerWebRequestTaskThreadScopeAccessor : IScopeAccessor
    {
        /// <summary>
        /// Reads the module's non-public static "initialized" field by reflection, because the
        /// decision depends on whether the module has actually started.
        /// </summary>
        private static FieldInfo InitializedFieldInfo
        {
            get { return typeof(PerWebRequestLifestyleModule).GetField("initialized", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField); }
        }

        static bool IsInitialized
        {
            get { return (bool) InitializedFieldInfo.GetValue(null); }
        }
        
        private readonly IScopeAccessor _webRequestScopeAccessor = new WebRequestScopeAccessor();
        private readonly IScopeAccessor _taskScopeAccessor = new TaskScopeAccessor();
        private readonly IScopeAccessor _threadScopeAccessor = new ManagedThreadScopeAccessor();

        public void Dispose()
        {
            _webRequestScopeAccessor.Dispose();
            _taskScopeAccessor.Dispose();
            _threadScopeAccessor.Dispose();
        }

        public ILifetimeScope GetScope(CreationContext context)
        {
            var webRuntimeInspector = new WebRuntimeInspector();
            
            // A web context alone is not enough. Before the module reports itself initialized,
            // resolution falls through to the task or thread scope.
            if (webRuntimeInspector.IsWebContext() && IsInitialized)
            {
                return _webRequestScopeAccessor.GetScope(context);
            }

            // Task.CurrentId has a value only while the calling code runs inside a task.
            if (Task.CurrentId.HasValue)
            {
                return _taskScopeAccessor.GetScope(context);
            }

            return _threadScopeAccessor.GetScope(context);
        }
    }
}
