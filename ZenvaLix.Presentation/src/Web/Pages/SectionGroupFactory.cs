/*
 * Builds SectionGroup objects behind the ISectionGroupFactory interface, so callers can get groups
 * through the interface.
 */
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using System.Web.UI;

namespace ZenvaLix.Presentation.Web.Pages
{
    public interface ISectionGroupFactory
    {
        SectionGroup CreateSectionGroup(Page page, IView view, ImageClickEventHandler saveMethod, ImageClickEventHandler deleteMethod);
    }
    public class SectionGroupFactory : ISectionGroupFactory
    {
        public SectionGroup CreateSectionGroup(Page page, IView view, ImageClickEventHandler saveMethod, ImageClickEventHandler deleteMethod)
        {
            // Each call returns a new group whose Page and View are the given arguments; no other
            // properties are set here.
            return new SectionGroup
            {
                Page = page,
                View = view
            };
        }
    }
}
