using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Presentation.Views.Analytics
{
	/// <summary>
	/// The product analytics page: a tabbed, named section.
	/// </summary>
	public interface IProductAnalyticsView : IView, ITabView, ISection, INamedReadOnly
	{
	}
}
