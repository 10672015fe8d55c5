using ZenvaLix.Catalog.Status;

namespace ZenvaLix.EntitiesV2
{
	/// <summary>
	/// The ids of the review statuses (zenvaLix_ProductReviewStatus, keyed by their codes) that call
	/// for the back office: a new review waits for feedback, a review reported as abuse for attention.
	/// </summary>
	public enum ProductReviewStatusIds
	{
		PendingFeedback = (int)ProductReviewStatusCode.New,
		PendingAttention = (int)ProductReviewStatusCode.ReportedAsAbuse
	}
}
