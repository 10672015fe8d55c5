/*
 * Brings up the headless API at most once, gated on the ZenvalixAsync app setting. Initialize and
 * PreStart share one static guard flag, so whichever passes the checks first does the setup and
 * later calls return early. SetupContainer enables CORS, creates the Windsor container and
 * attaches it to ObjectFactory before adding the headless dependencies.
 */
using System;
using System.Configuration;
using System.Web.Http;
using Castle.Windsor;
using Microsoft.Web.Infrastructure.DynamicModuleHelper;
using ZenvaLix.Headless.API.Infrastructure.Extensions;
using ZenvaLix.Headless.API.Infrastructure.Middlewares;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.API
{
    public static class Startup
    {
        internal static WindsorContainer Container { get; set; }
        private static bool _startWasCalled;

        public static void Initialize()
        {
            var useZenvalixAsync = ConfigurationManager.AppSettings["ZenvalixAsync"];
            // A missing setting counts as disabled through ?? true. Because $"{false}" renders as
            // "False", "false" in any letter case also disables. Every other value, "true"
            // included, lets setup continue.
            if (useZenvalixAsync?.Equals($"{false}", StringComparison.CurrentCultureIgnoreCase) ?? true)
            {
                Console.WriteLine("To use Zenvalix headless, it is required to set 'ZenvalixAsync' to `true` in web.config");
                return;
            }

            if (_startWasCalled)
            {
                return;
            }

            _startWasCalled = true;

            SetupContainer();
        }

        public static void PostStart()
        {
        }

        public static void PreStart()
        {
            var useZenvalixAsync = ConfigurationManager.AppSettings["ZenvalixAsync"];
            if (useZenvalixAsync?.Equals($"{false}", StringComparison.CurrentCultureIgnoreCase) ?? true)
            {
                Console.WriteLine("To use Zenvalix headless, it is required to set 'ZenvalixAsync' to `true` in web.config");
                return;
            }

            if (_startWasCalled)
            {
                return;
            }

            _startWasCalled = true;

            // Only this path registers ContainerScopeMiddleware as an HTTP module, so the
            // registration is skipped if Initialize got past the guard first.
            DynamicModuleUtility.RegisterModule(typeof(ContainerScopeMiddleware));

            SetupContainer();
        }

        private static void SetupContainer()
        {
            GlobalConfiguration.Configuration.EnableCors();
            Container = new WindsorContainer();

            ObjectFactory.Instance.AddChildContainer(Container);

            // Dependencies
            Container.AddHeadlessDependencies();
        }
    }
}
