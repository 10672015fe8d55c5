/*
 * Calls RegisterAssemblyResolver once per AppDomain, the first time any HttpApplication runs this
 * module's Init, and skips it on every later call.
 */
using System.Web;
using ZenvaLix.Infrastructure.Runtime;

namespace ZenvaLix.Web.UI {
    public class InitializeAppAssemblies : IHttpModule {
        private static readonly object Lock = new object();
        private static bool HasBeenInitialized { get; set; }

        public void Init(HttpApplication context) {
            // Init runs for each HttpApplication instance, possibly at once; the unlocked check
            // skips locking after setup, and the inner check stops a waiting thread from
            // registering again.
            if (!HasBeenInitialized) {
                lock (Lock) {
                    if (!HasBeenInitialized) {
                        new AppsAssemblyLoader()
                            .RegisterAssemblyResolver();


                        // Set only after registration returns, so if it throws, the next Init
                        // retries.
                        HasBeenInitialized = true;
                    }
                }
            }
        }

        public void Dispose() {
        }
    }
}
