/*
 * Base class for purchase-order tasks that adjust a stock count kept as text in a product field.
 * ModifyInventoryForAllOrderLines finds each order line's product by Sku and VariantSku, and skips
 * lines with no product or whose definition lacks the field. For the rest it passes a signed
 * quantity to ModifyInventoryOnHand, which parses the count, adds the quantity and saves the
 * product. Subclasses implement Execute and choose the direction.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Pipelines.Common
{
    public abstract class InventoryTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRepository<Product> _productRepository;

        protected InventoryTask(IRepository<Product> productRepository)
        {
            _productRepository = productRepository;
        }

        public virtual string GetInventoryOnHandFieldName()
        {
            return "InventoryOnHand";
        }

        public virtual bool HasRequiredInventoryField(Product product)
        {
            return product.ProductDefinition.GetDefinitionFields().Any(x => x.Name == GetInventoryOnHandFieldName());
        }

        public virtual void ModifyInventoryForAllOrderLines(PurchaseOrder purchaseOrder, bool decrement)
        {
            foreach (var lineItem in purchaseOrder.OrderLines)
            {
                var product = GetProductFromOrderLine(lineItem);

                if (product != null)
                {
                    if (HasRequiredInventoryField(product))
                    {
                        // The sign comes from decrement: a quantity of 3 becomes -3 when
                        // decrementing and +3 otherwise.
                        ModifyInventoryOnHand(product, lineItem, lineItem.Quantity*(decrement ? -1 : 1));
                    }
                }
            }
        }


        public abstract PipelineExecutionResult Execute(PurchaseOrder purchaseOrder);

        public virtual Product GetProductFromOrderLine(OrderLine lineItem)
        {
            // SingleOrDefault returns null when no product matches and throws if several do.
            return _productRepository.SingleOrDefault(x => x.Sku == lineItem.Sku && x.VariantSku == lineItem.VariantSku);
        }

        public virtual void ModifyInventoryOnHand(Product product, OrderLine lineItem, int quantity)
        {
            int currentQuantityInStock;

            // A stored value that does not parse as an integer leaves the product unchanged and
            // unsaved; e.g. "10" with -3 becomes "7".
            if (int.TryParse(product[GetInventoryOnHandFieldName()].Value, out currentQuantityInStock))
            {
                product[GetInventoryOnHandFieldName()].Value = (currentQuantityInStock + quantity).ToString();
                _productRepository.Save(product);
            }
        }
    }
}
