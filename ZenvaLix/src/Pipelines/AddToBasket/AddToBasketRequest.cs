/*
 * Collects the inputs for adding a product to a basket, such as product, quantity, price group,
 * target order, prices and catalog.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.AddToBasket
{
    public class AddToBasketRequest : PipelineRequest
    {
        /// <summary>
        /// The flag defaults to true when omitted; other properties keep their type defaults (null,
        /// 0, false, empty Guid) until set.
        /// </summary>
        public AddToBasketRequest(bool addToExistingOrderLine = true)
        {
            AddToExistingOrderLine = addToExistingOrderLine;
        }

        public Product Product { get; set; }
        public int Quantity { get; set; }
        public PriceGroup PriceGroup { get; set; }
        public PurchaseOrder PurchaseOrder { get; set; }
        public bool ExecuteBasketPipeline { get; set; }
        public bool AddToExistingOrderLine { get; set; }
        public Money UnitPrice { get; set; }
        public Money UnitTax { get; set; }
        public string CultureCode { get; set; }
        public System.Guid CatalogGuid { get; set; }
    }
}
