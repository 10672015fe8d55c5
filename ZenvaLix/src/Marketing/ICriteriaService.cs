using System;

namespace ZenvaLix.Marketing
{
	/// <summary>
	/// Adds conditions (targets) to promotions.
	/// </summary>
	public interface ICriteriaService
	{
		/// <summary>
		/// Attaches a new condition of the component named nodeType to the promotion with the
		/// given Guid and returns the new condition's Guid.
		/// </summary>
		Guid AddToPromotion(Guid promotionGuid, string nodeType);
	}
}
