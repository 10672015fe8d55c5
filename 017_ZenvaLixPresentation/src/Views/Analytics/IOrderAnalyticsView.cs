using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Presentation.Views.Analytics
{
	/// <summary>
	/// The order analytics page: a tabbed, named section.
	/// </summary>
	public interface IOrderAnalyticsView : IView, ITabView, ISection, INamedReadOnly
	{
	}
}
