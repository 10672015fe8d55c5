/*
 * Adds the app-installer tab to the install-app page and selects it as the active tab; any other
 * view is left alone, and every path returns Success. The section gets a unique control id from
 * the group and a localized name in the user's culture. A control that implements INamed overrides
 * that name with its own Name.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.PageBuilder.Tabs
{
    public class SettingsAppsInstallerTabTask : IPipelineTask<SectionGroup>
    {
        private readonly IResourceManager _resourceManager;
        private readonly IUserService _userService;

        public SettingsAppsInstallerTabTask(IResourceManager resourceManager, IUserService userService)
        {
            _resourceManager = resourceManager;
            _userService = userService;
        }

        public PipelineExecutionResult Execute(SectionGroup subject)
        {
            if (subject.GetViewName() != "installapppage_aspx") return PipelineExecutionResult.Success;

            var section = BuildSection(subject);

            subject.AddSection(section);

            // Set after AddSection so that IndexOf can find the new section in Sections.
            subject.ActiveTabId = subject.Sections.IndexOf(section);

            return PipelineExecutionResult.Success;
        }

        private Section BuildSection(SectionGroup sectionGroup)
        {
            var section = new Section { Name = _resourceManager.GetLocalizedText(_userService.GetCurrentUserCulture(), "Admin", "InstallApp_tab"), ID = sectionGroup.CreateUniqueControlId() };

            var control = sectionGroup.View.LoadControl("InstallApp.ascx");

            if (control is INamed)
            {
                section.Name = (control as INamed).Name;
            }

            section.AddControl(control);

            return section;
        }   
    }
}
