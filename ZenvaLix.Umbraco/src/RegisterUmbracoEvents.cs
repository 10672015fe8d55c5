/*
 * Forwards Umbraco language events to ZenvaLix pipelines: new and saved languages run the
 * "SaveLanguage" pipeline, and deleted ones run "DeleteLanguage". A static flag guarded by a lock
 * attaches the handlers once per process. Each handler passes a new Language built from the
 * Umbraco language's friendly name and culture alias.
 */
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines;
using ZenvaLix.Runtime;
using umbraco.BusinessLogic;

namespace ZenvaLix.Umbraco
{
    public class RegisterUmbracoEvents : ApplicationBase
    {
        private static readonly object LockObj = new object();
        private static bool _ran;

        public RegisterUmbracoEvents()
        {
            // Umbraco upon startup creates two instances of this class, therefor we need to ensure that we don't
            // subscribe to the same event multiple times.
            if (!_ran)
            {
                lock (LockObj)
                {
                    // The flag is checked again inside the lock because another instance may have
                    // set it between the outer check and taking the lock.
                    if (!_ran)
                    {
                        _ran = true;
                        umbraco.cms.businesslogic.language.Language.AfterSave += LanguageAfterSave;

                        umbraco.cms.businesslogic.language.Language.New += LanguageNew;

                        umbraco.cms.businesslogic.language.Language.AfterDelete += LanguageAfterDelete;
                    }
                }
            }
        }

        /// <summary>
        /// Only the name and culture alias are passed on; the delete event arguments are not used.
        /// </summary>
        private void LanguageAfterDelete(umbraco.cms.businesslogic.language.Language sender, umbraco.cms.businesslogic.DeleteEventArgs args)
        {
            PipelineFactory.Create<Language>("DeleteLanguage")
                .Execute(new Language(sender.FriendlyName, sender.CultureAlias));
        }

        private void LanguageNew(umbraco.cms.businesslogic.language.Language sender, umbraco.cms.businesslogic.NewEventArgs args)
        {
            PipelineFactory.Create<Language>("SaveLanguage")
                .Execute(new Language(sender.FriendlyName, sender.CultureAlias));
        }

        private void LanguageAfterSave(umbraco.cms.businesslogic.language.Language sender, umbraco.cms.businesslogic.SaveEventArgs args)
        {
            PipelineFactory.Create<Language>("SaveLanguage")
                .Execute(new Language(sender.FriendlyName, sender.CultureAlias));
        }
    }
}
