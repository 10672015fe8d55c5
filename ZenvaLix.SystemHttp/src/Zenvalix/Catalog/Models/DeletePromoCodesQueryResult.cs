namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// Result of deleting promo codes; the caller reads nothing from it.
    /// </summary>
    public class DeletePromoCodesQueryResult
    {
    }
}
