namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// One promo code to add to a promo code criterion and how many times it may be used.
    /// </summary>
    public class CreatePromoCodeRequest
    {
        public string Code { get; set; }

        public int MaxUses { get; set; }
    }
}
