using Zenvalix.EntitiesV2;

namespace Zenvalix.Headless.Domain
{
    /// <summary>
    /// Result of updating basket properties. Success defaults to false.
    /// </summary>
    public class UpdateBasketPropertiesOutput
    {
        public bool Success { get; set; } = false;
        public PurchaseOrder Basket { get; set; }
    }
}
