/*
 * Hooks the Umbraco language events up to ZenvaLix pipelines, so creating, saving or deleting a
 * language is passed on as a ZenvaLix Language built from its friendly name and culture alias. The
 * class implements two startup interfaces and three lifecycle callbacks. All of them funnel into
 * one guarded setup method, so the handlers are attached once per application domain no matter how
 * many of these calls arrive.
 */
namespace ZenvaLix.Umbraco7
{
    using Umbraco.Core;
    using Umbraco.Core.Logging;
    using ZenvaLix.Extensions;
    using ZenvaLix.Infrastructure;
    using Umbraco.Web.UI.Pages;
    using ZenvaLix.Pipelines;
    using Infrastructure.Globalization;
    using ZenvaLix.Umbraco7.Umbraco77Compatability;

    public class RegisterUmbracoEvents : IApplicationEventHandler, umbraco.interfaces.IApplicationStartupHandler
    {
        private static readonly object LockObj = new object();

        /// <summary>
        /// Static, so the once-only guard holds across every instance of this handler that gets
        /// created.
        /// </summary>
        private static bool _ran;

        public void OnApplicationInitialized(
            UmbracoApplicationBase umbracoApplication,
            ApplicationContext applicationContext)
        {
            SetupEventHandlers();
        }

        public void OnApplicationStarting(
            UmbracoApplicationBase umbracoApplication,
            ApplicationContext applicationContext)
        {
            SetupEventHandlers();
        }

        public void OnApplicationStarted(
            UmbracoApplicationBase umbracoApplication,
            ApplicationContext applicationContext)
        {
            SetupEventHandlers();
        }

        void SetupEventHandlers()
        {
            // The first check skips the lock once setup is done. The second check, inside the
            // lock, stops two threads that both passed the first check from attaching the handlers
            // twice, which would run each pipeline twice per event.
            if(_ran)
                return;
            lock(LockObj)
            {
                if(_ran)
                    return;
                _ran = true;
                // AfterSave and New both run the SaveLanguage pipeline, so a new language goes
                // through the same code as an edited one.
                umbraco.cms.businesslogic.language.Language.AfterSave += (sender, args) =>
                {
                    PipelineFactory
                           .Create<Language>("SaveLanguage")
                           .Execute(new Language(sender.FriendlyName, sender.CultureAlias ) );
                };
                umbraco.cms.businesslogic.language.Language.New += (sender, args)=>
                    {
                        PipelineFactory
                                           .Create<Language>("SaveLanguage")
                                           .Execute( new Language(sender.FriendlyName, sender.CultureAlias));                        
                    };
                umbraco.cms.businesslogic.language.Language.AfterDelete += (sender, args) =>
                {
                    PipelineFactory
                           .Create<Language>("DeleteLanguage")
                           .Execute(new Language(sender.FriendlyName, sender.CultureAlias));
                };
                
            }
        }
    }
}
