namespace ZenvaLix.Marketing.SpecificServices
{
	using System;

	/// <summary>
	/// Adds discounts (awards) to promotions.
	/// </summary>
	public interface IAddDiscountToPromotionService
	{
		/// <summary>
		/// Attaches a new discount of the component named nodeType to the promotion with the
		/// given Guid and returns the new discount's Guid.
		/// </summary>
		Guid Serve(Guid promotionGuid, string nodeType);
	}
}
