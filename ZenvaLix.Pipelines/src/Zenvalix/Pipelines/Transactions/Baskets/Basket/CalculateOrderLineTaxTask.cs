  /*
   * Recomputes each line's per-unit VAT from its price less unit discount in the billing currency.
   * When a product on the order matches the line's Sku and VariantSku, the product-aware
   * CalculateTax is used; otherwise only a price group built from the billing currency and the
   * line's VATRate is used.
   */
  using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class CalculateOrderLineTaxTask : IPipelineTask<PurchaseOrder>
  {
    private readonly IRoundingService _roundingService;
    
    private ITaxService TaxService { get; set; }
	  
    private IRepository<Product> ProductRepository { get; set; }

    public CalculateOrderLineTaxTask(ITaxService taxService, IRepository<Product> productRepository, IRoundingService roundingService)
    {
      _roundingService = roundingService;
      TaxService = taxService;
      ProductRepository = productRepository;
    }
    
    public PipelineExecutionResult Execute(PurchaseOrder order)
    {
	    // Products are fetched once for the whole order and then matched per line in memory.
	    var productsOnOrder = ProductRepository.Select(new ProductsOnOrderQuery(order));
	    
      foreach (var orderLine in order.OrderLines)
      {
	      var priceGroup = new PriceGroup()
	      {
		      Currency = order.BillingCurrency,
		      VATRate = orderLine.VATRate
	      };
	      
	      Money priceWithDiscount = new Money((orderLine.Price - orderLine.UnitDiscount).GetValueOrDefault(), order.BillingCurrency.ISOCode);
	      var product = productsOnOrder.FirstOrDefault(x => x.Sku == orderLine.Sku && x.VariantSku == orderLine.VariantSku);
	      // The ?? binds to the second branch only, so a null tax becomes zero just when no
	      // product matched.
	      Money tax = product != null 
		      ? TaxService.CalculateTax(product, priceGroup, priceWithDiscount)
		      : TaxService.CalculateTax(priceGroup, priceWithDiscount) ?? new Money(0, order.BillingCurrency.ISOCode);
	      orderLine.VAT = _roundingService.Round(tax.Value);
      }

      return PipelineExecutionResult.Success;
    }
  }
}
