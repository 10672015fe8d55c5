namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of adding a discount (award) of the named component type to a promotion; NodeType is the component's name in the container.
    /// </summary>
    public class AddDiscountToPromotionRequest
    {
        public string NodeType { get; set; }
    }
}
