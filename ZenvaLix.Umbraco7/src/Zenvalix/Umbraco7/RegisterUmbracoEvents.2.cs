/*
 * Hooks Umbraco's legacy language events into ZenvaLix pipelines, so saving, creating or deleting
 * a language in the backend runs the "SaveLanguage" or "DeleteLanguage" pipeline with that
 * language's friendly name and culture alias. All three startup callbacks call the same setup, and
 * a static flag, checked once before and once inside a lock, makes the handlers attach once per
 * process whichever callback fires first.
 */
using Umbraco.Core;
using ZenvaLix.Pipelines;
using umbraco.cms.businesslogic.language;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7
{
    public class RegisterUmbracoEvents : IApplicationEventHandler, IApplicationStartupHandler
    {
        private static readonly object LockObj = new object();
        /// <summary>
        /// Set inside the lock before subscribing; without it each callback would add another copy
        /// of every handler, running each pipeline up to three times per event.
        /// </summary>
        private static bool _ran; 

        public void OnApplicationInitialized(UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext)
        {
            SetupEventHandlers();
        }

        public void OnApplicationStarting(UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext)
        {
            SetupEventHandlers();
        }

        public void OnApplicationStarted(UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext)
        {
            SetupEventHandlers();            
        }

        private void SetupEventHandlers()
        {
            if(!_ran)
            {
                lock(LockObj)
                {
                    if(!_ran)
                    {
                        _ran = true;
                        Language.AfterSave += (sender, args) => PipelineFactory.Create<Infrastructure.Globalization.Language>("SaveLanguage").Execute(new Infrastructure.Globalization.Language(sender.FriendlyName, sender.CultureAlias));
                        // A newly created language runs the same save pipeline as an edited one.
                        Language.New += (sender, args) => PipelineFactory.Create<Infrastructure.Globalization.Language>("SaveLanguage").Execute(new Infrastructure.Globalization.Language(sender.FriendlyName, sender.CultureAlias));
                        Language.AfterDelete += (sender, args) => PipelineFactory.Create<Infrastructure.Globalization.Language>("DeleteLanguage").Execute(new Infrastructure.Globalization.Language(sender.FriendlyName, sender.CultureAlias));
                    }
                }
            }
        }
    }
}
