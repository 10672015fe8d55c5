/*
 * Resolves the AppHostBase from the object factory and calls Init on it, using a double-checked
 * lock and retrying failed calls after a pause.
 */
using System;
using System.Threading;
using ZenvaLix.Infrastructure;
using ServiceStack.WebHost.Endpoints;

namespace ZenvaLix.Web.Api
{
    public static class ServiceStackAppHostInit
    {
        private static object _lockObj = new object();
        private static bool _ran = false;
        public static void Initialize()
        {
            int attempts = 0;
            // Skips the lock after a successful run; the loop rechecks under the lock so a waiting
            // thread doesn't init again.
            if (!_ran)
            {
                lock (_lockObj)
                {
                    while (!_ran)
                    {
                        try
                        {
                            Infrastructure.ObjectFactory.Instance.Resolve<AppHostBase>().Init();
                            _ran = true;
                        }
                        catch (Exception)
                        {
                            // Allows twelve calls in all: the twelfth failure sees attempts at 11
                            // and rethrows, after eleven 1.5-second waits.
                            if (attempts > 10)
                                throw;
                            attempts++;
                            Thread.Sleep(1500);
                        }
                    }
                }
            }
        }
    }
}
