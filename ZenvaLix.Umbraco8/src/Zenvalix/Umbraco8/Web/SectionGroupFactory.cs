/*
 * Creates the Umbraco 8 SectionGroup for a page and view. Both the public method and the explicit
 * interface implementation build it the same way: a non-null save or delete handler turns on the
 * matching footer-button flag.
 */
using System.Web.UI;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Umbraco8.Web
{
    public class SectionGroupFactory : Presentation.Web.Pages.ISectionGroupFactory
    {
        public SectionGroup CreateSectionGroup(Page page, IView view, ImageClickEventHandler saveMethod, ImageClickEventHandler deleteMethod)
        {
            var sectionGroup = new SectionGroup();
            sectionGroup.Page = page;
            sectionGroup.View = view;
            sectionGroup.HasSaveButton = saveMethod != null;
            sectionGroup.HasDeleteButton = deleteMethod != null;
            return sectionGroup;
        }

        /// <summary>
        /// This explicit implementation returns the base SectionGroup type, so interface callers
        /// get the same kind of derived instance that CreateSectionGroup builds.
        /// </summary>
        Presentation.UI.SectionGroup Presentation.Web.Pages.ISectionGroupFactory.CreateSectionGroup(Page page, IView view, ImageClickEventHandler saveMethod, ImageClickEventHandler deleteMethod)
        {
            var sectionGroup = new SectionGroup();
            sectionGroup.Page = page;
            sectionGroup.View = view;
            sectionGroup.HasSaveButton = saveMethod != null;
            sectionGroup.HasDeleteButton = deleteMethod != null;
            return sectionGroup;
        }
    }
}
