/*
 * Connects Umbraco language changes to shop pipelines. The composer registers
 * RegisterUmbracoEvents as an Umbraco component, and its Initialize subscribes to the static
 * SavedLanguage and DeletedLanguage events of LocalizationService. Each saved or deleted language
 * is passed, one at a time, to the "SaveLanguage" or "DeleteLanguage" pipeline. The shop Language
 * is built from the Umbraco language's ToString text and culture name.
 */
using Umbraco.Core.Composing;
using Umbraco.Core.Events;
using Umbraco.Core.Services;
using Umbraco.Core.Services.Implement;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Umbraco8
{
    public class ZenvalixComponentComposer : ComponentComposer<RegisterUmbracoEvents>
    {
    }

    public class RegisterUmbracoEvents : IComponent
    {
        private static readonly object LockObj = new object();
        private static bool _ran = false;

        public void Initialize()
        {
            // A flag checked again under the lock makes the subscription happen once per app
            // domain even if Initialize runs more than once. The events are static, so a second
            // subscription would run each pipeline twice.
            if (!_ran)
            {
                lock (LockObj)
                {
                    if (!_ran)
                    {
                        _ran = true;
                        LocalizationService.SavedLanguage += LocalizationServiceOnSavedLanguage;
                        LocalizationService.DeletedLanguage += LocalizationServiceOnDeletedLanguage;
                    }
                }
            }
        }

        protected virtual void LocalizationServiceOnDeletedLanguage(ILocalizationService sender, DeleteEventArgs<global::Umbraco.Core.Models.ILanguage> e)
        {
            foreach (var language in e.DeletedEntities)
            {
                // One pipeline is created and run for each deleted language, so a bulk delete of
                // three languages runs "DeleteLanguage" three times.
                PipelineFactory.Create<Language>("DeleteLanguage")
                    .Execute(new Language(language.ToString(), language.CultureInfo.Name));
            }
        }

        protected virtual void LocalizationServiceOnSavedLanguage(ILocalizationService sender, SaveEventArgs<global::Umbraco.Core.Models.ILanguage> e)
        {
            foreach (var language in e.SavedEntities)
            {
                PipelineFactory.Create<Language>("SaveLanguage")
                    .Execute(new Language(language.ToString(), language.CultureInfo.Name));
            }
        }

        public virtual void Terminate()
        {

        }
    }
}
