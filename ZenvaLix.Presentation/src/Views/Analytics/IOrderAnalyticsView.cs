using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Presentation.Views.Analytics
{
	/// <summary>
	/// The order analytics page: a tabbed section (the BelvoTra report pages are such views too, without a name of their own).
	/// </summary>
	public interface IOrderAnalyticsView : IView, ITabView, ISection
	{
	}
}
