using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Extensions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Runtime;
using ZenvaLix.Security;
using ZenvaLix.Catalog;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Licensing;
namespace ZenvaLix.EntitiesV2{
    /// <summary>
    /// Default campaign item implementation that will add a free gift to an order
    /// </summary> 
    public partial class FreeGiftAward : Award
    {
        /// <summary>
        /// The hash is cached on first use so it does not change when the Id is assigned.
        /// </summary>
        int? _hashCode;

        public virtual System.Guid Guid { get;set; } = Guid.NewGuid();
        /// <summary>
        /// Constructs the entity and assigns the unique identifier
        /// </summary>
        public FreeGiftAward()
        {            
        }

        /// <summary>
        /// Adds the free gift to the order and discounts it fully
        /// </summary>
        public override void Apply(PurchaseOrder order, IList<OrderLine> orderLines)
        {
            // When no product matches Sku and VariantSku, the award does nothing. If more than one
            // product matches, SingleOrDefault throws.
            var freeGiftProduct = Product.SingleOrDefault(x => x.Sku == Sku && x.VariantSku == VariantSku);
            if (freeGiftProduct == null)
                return;

            // The line is reused on repeat applications, so the gift is not added twice.
            var giftLine = AddOrGetLineWithFreeGift(order, freeGiftProduct);
            var discount = CreateDiscount(order, orderLines);
            // The discount equals the gift line's unit price, so the gift costs nothing at
            // quantity 1. Example: a price of 12.50 gives 12.50 off.
            discount.AmountOffTotal = giftLine.Price;
            // The same discount object is attached to both the line and the order.
            giftLine.AddDiscount(discount);
            order.AddDiscount(discount);
        }

        private OrderLine AddOrGetLineWithFreeGift(PurchaseOrder order, Product freeGiftProduct)
        {
            var pricingService = ObjectFactory.Instance.Resolve<IPricingService>();
            var catalogContext = ObjectFactory.Instance.Resolve<ICatalogContext>();

            // A line the customer added themselves has the same SKU but is not marked as
            // generated, so it is left alone and a separate gift line is added.
            var existingLine = order.OrderLines.FirstOrDefault(x => x.Sku == Sku && VariantSku == x.VariantSku && x.IsGenerated());
            if (existingLine != null && existingLine.IsGenerated())
                return existingLine;

            // Value throws if the price group has no price for the gift product.
            decimal giftPrice = pricingService.GetProductPrice(freeGiftProduct, catalogContext.CurrentPriceGroup).Value;
            var newLine = new OrderLine
            {
                Quantity = 1,
                Sku = freeGiftProduct.Sku,
                VariantSku = freeGiftProduct.VariantSku,
                ProductName = GetProductNameForOrderLine(freeGiftProduct, order),
                PurchaseOrder = order,
                CreatedOn = DateTime.Now,
                VATRate = catalogContext.CurrentPriceGroup.VATRate,
                Price = giftPrice,
                Total = giftPrice
            };
            // The marker is set after the line is added to the order. IsGenerated later recognizes
            // the line by this flag.
            order.AddOrderLine(newLine);
            newLine["_generated"] = true.ToString();
            return newLine;
        }

        /// <summary>
        /// Builds the product name shown on the order line, prefixed with the parent name for variants
        /// </summary>
        protected virtual string GetProductNameForOrderLine(Product product, PurchaseOrder purchaseOrder)
        {
            string productName = "";
            // A variant's name starts with its parent's name. Example: a parent "Shirt" and
            // variant "Red" give "Shirt Red".
            if (product.IsVariant)
                productName = GetProductName(product.ParentProduct, purchaseOrder) + " ";

            productName += GetProductName(product, purchaseOrder);
            return productName;
        }

        /// <summary>
        /// Returns the localized display name of the product, falling back to its name
        /// </summary>
        protected virtual string GetProductName(Product product, PurchaseOrder purchaseOrder)
        {
            var localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();
            string displayName = "";
            // The order's culture is preferred. The current culture is used only when the order
            // has none.
            if (product.HasDescription(purchaseOrder.CultureCode ?? localizationContext.CurrentCultureCode))
                displayName = product.GetDescription(purchaseOrder.CultureCode ?? localizationContext.CurrentCultureCode).DisplayName;

            // An empty or whitespace display name falls back to the product's plain name.
            if (string.IsNullOrWhiteSpace(displayName))
                displayName = product.Name;

            // Never returns null, so the name can always be concatenated.
            return displayName ?? "";
        }

        /// <summary>
        /// The unique identifier
        /// </summary>
        public virtual int Id { get { return this.FreeGiftAwardId; } }

        /// <summary>
        /// Returns a hash code based on the unique identifier
        /// </summary>
        public override int GetHashCode()
        {
            // The first hash is kept for the life of the instance.
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        }

        /// <summary>
        /// Overrides default equals method to support comparing entities with database identities instead of referring to the same object instance       
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FreeGiftAward;

            if ((object)other == null)
                return false;

            // Unsaved awards compare by reference only, since both Ids are 0.
            var idsAreTransient = Object.Equals(other.Id, 0) &&
                                  Object.Equals(this.Id, 0);

            if (idsAreTransient)
                return this == obj;

            return this.Id.Equals(other.Id);
        }

        /// <summary>
        /// Equals
        /// </summary>
        public static bool operator ==(FreeGiftAward x, FreeGiftAward y)
        {
            // The object casts give a reference comparison without recursing.
            if ((object)x == (object)y)
                return true;

            if ((object)x == null || (object)y == null)
                return false;

            return x.Equals(y);
        }

        /// <summary>
        /// Not Equals
        /// </summary>
        public static bool operator !=(FreeGiftAward x, FreeGiftAward y)
        {
            return !(x == y);
        }

        #region Autogenerated properties
        
	
        /// <summary>
        /// Primary key
        /// </summary>
    	public virtual int FreeGiftAwardId { get; protected set; }
    	
    	
      				

        /// <summary>
        /// Product Sku
        /// </summary>
    	public virtual string Sku { get; set; }
      				

        /// <summary>
        /// Product Variant Sku
        /// </summary>
    	public virtual string VariantSku { get; set; }
    	
    	



        #endregion

        #region Helper functions
        /// <summary>
        /// When set, this repository overrides the container and skips license authentication.
        /// </summary>
        internal static IRepository<FreeGiftAward> _repo = null;
        internal static IRepository<FreeGiftAward> GetRepo()
        {
            if(_repo != null)
                return _repo;
                
            // The license is authenticated on each resolution from the container.
            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<FreeGiftAward>>();
        }
        #endregion
        
        /// <summary>
        /// Returns FreeGiftAward by primary key. Returns null if FreeGiftAward could not be found
        /// </summary>
        /// <param name="id">The FreeGiftAward primary key</param>
        ///<returns>The entity instance</returns>
        public static FreeGiftAward Get(Object id)
        {
            return GetRepo().Get(id);
        }

        /// <summary>
        /// Returns a FreeGiftAward from a where clause
        /// </summary>
        /// <returns>FreeGiftAward</returns>
        public static FreeGiftAward SingleOrDefault(Expression<Func<FreeGiftAward, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        /// <summary>
        /// Returns a FreeGiftAward from a dynamic expression
        /// </summary>
        /// <returns>FreeGiftAward</returns>
        public static FreeGiftAward FirstOrDefault(Expression<Func<FreeGiftAward, bool>> expression)
        {
            // Returns the first match and tolerates duplicates.
            return GetRepo().Select(expression).FirstOrDefault();
        }
        /// <summary>
        /// Checks if an instance exists
        /// </summary>
        /// <returns>bool</returns>
        public static bool Exists(Expression<Func<FreeGiftAward, bool>> expression)
        {
            // The predicate is evaluated by the repository query returned from All().
            return FreeGiftAward.All().Any(expression);                                         
        }

        /// <summary>
        /// Returns all FreeGiftAward instances matching the expression
        /// </summary>
        /// <returns>IList<FreeGiftAward></returns>
        public static IList<FreeGiftAward> Find(Expression<Func<FreeGiftAward, bool>> expression)
        {
            // The list is materialized immediately.
            return GetRepo().Select(expression).ToList();                       
        }

        /// <summary>
        /// Gets all instances of FreeGiftAward as a IQueryable
        /// </summary>
        /// <returns>IQueryable<FreeGiftAward></returns>
        public static IQueryable<FreeGiftAward> All()
        {
            return GetRepo().Select();
        }

        /// <summary>
        /// Save changes made or creating a new FreeGiftAward instance
        /// </summary>
        public virtual void Save()
        {
            GetRepo().Save(this);
        }

        /// <summary>
        /// Deletes underlying database record for this FreeGiftAward instance
        /// </summary>
        public virtual void Delete()
        {
            GetRepo().Delete(this);
        }


        /// <summary>
        /// Deletes all records matching the expression through the repository.
        /// </summary>
        public static void Delete(Expression<Func<FreeGiftAward, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
    }
}
