/*
 * Empty AbstractTarget subtype, one of the kinds CampaignItem's Targets list can hold.
 */
using ZenvaLix.Content;

namespace ZenvaLix.Marketing.Target
{
	public class CategoryTarget : AbstractTarget
	{

	}
}
