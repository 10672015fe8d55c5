/*
 * An empty class with no members or behavior.
 */
namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.CampaignItems
{
	public class PercentageOffEditor
	{
	}
}
