/*
 * Adds the installed-apps tab to the installed-apps page and makes it the active tab. Other views
 * pass through untouched, and every path returns Success. The tab's name starts as localized text
 * in the current user's culture. If the loaded control implements INamed, its own Name replaces
 * that text.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.PageBuilder.Tabs
{
    public class SettingsAppsInstalledAppsTabTask : IPipelineTask<SectionGroup>
    {
        private readonly IResourceManager _resourceManager;
        private readonly IUserService _userService;

        public SettingsAppsInstalledAppsTabTask(IResourceManager resourceManager, IUserService userService)
        {
            _resourceManager = resourceManager;
            _userService = userService;
        }

        public PipelineExecutionResult Execute(SectionGroup subject)
        {
            if (subject.GetViewName() != "installedappspage_aspx") return PipelineExecutionResult.Success;

            var section = BuildSection(subject);

            subject.AddSection(section);

            // This must come after AddSection, because IndexOf finds the section only once it is
            // in Sections.
            subject.ActiveTabId = subject.Sections.IndexOf(section);

            return PipelineExecutionResult.Success;
        }

        private Section BuildSection(SectionGroup sectionGroup)
        {
            var section = new Section { Name = _resourceManager.GetLocalizedText(_userService.GetCurrentUserCulture(), "Admin", "InstalledApps_tab"), ID = sectionGroup.CreateUniqueControlId() };

            var control = sectionGroup.View.LoadControl("InstalledApps.ascx");

            if (control is INamed)
            {
                section.Name = (control as INamed).Name;
            }

            section.AddControl(control);

            return section;
        }   
    }
}
