/*
 * Review states with explicit numeric values, so each member's number does not depend on
 * declaration order.
 */
namespace ZenvaLix.Catalog.Status
{
    public enum ProductReviewStatusCode
    {
        New = 1000,
        Approved = 2000,
        Unapproved = 3000,
        ReportedAsAbuse = 4000
    }
}
