using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Extensions
{
	public static class DiscountExtensions
	{
		/// <summary>
		/// Null parts format as empty, e.g. only a description "X" gives " -  - X".
		/// </summary>
		public static string GetFullName(this Discount discount)
		{
			// displays the full name of the discount, including campaign and campaign item.
			return string.Format("{0} - {1} - {2}", discount.CampaignName, discount.CampaignItemName, discount.Description);
		}
	}
}
