/*
 * Returns one ASP.NET control through GetControl.
 */
namespace ZenvaLix.Presentation.UI.Resources
{
	public interface IResourcesIncludeList
	{
		System.Web.UI.Control GetControl();
	}
}
