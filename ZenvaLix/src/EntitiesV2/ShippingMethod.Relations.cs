using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Transactions.Shipping;

namespace ZenvaLix.EntitiesV2
{
    public partial class ShippingMethod
    {
        public virtual ICollection<ShippingMethodDescription> ShippingMethodDescriptions { get; set; } = new List<ShippingMethodDescription>();

        public virtual ShippingMethodDescription GetDescription(string cultureCode)
        {
            // Matching ignores case. SingleOrDefault throws if two descriptions have culture codes
            // that differ only by case.
            var description = ShippingMethodDescriptions.SingleOrDefault(x => String.Compare(x.CultureCode, cultureCode, true) == 0);

            // A missing description is created pointing at this method but is not added to the
            // collection. Call AddShippingMethodDescription to keep it.
            if (null == description)
            {
                description = new ShippingMethodDescription();
                description.ShippingMethod = this;
                description.CultureCode = cultureCode;
            }

            return description;
        }

        public virtual bool HasDescription(string cultureCode)
        {
            return ShippingMethodDescriptions.Any(x => String.Compare(x.CultureCode, cultureCode, true) == 0);
        }

        public virtual ICollection<Country> EligibleCountries { get; protected set; } = new List<Country>();
        public virtual ICollection<PaymentMethod> EligiblePaymentMethods { get; protected set; } = new List<PaymentMethod>();
        public virtual ICollection<ProductCatalogGroup> EligibleProductCatalogGroups { get; protected set; } = new List<ProductCatalogGroup>();

        /// <summary>
        ///     Returns the ShippingMethodPrice attached to this ShippingMethod with the currency that has been passed in
        /// </summary>
        /// <param name="currency">The currency you want the ShippingMethodPrice for</param>
        /// <returns>A ShippingMethodPrice or null based on whether or not a shippingmethodprice for the specified currency exists</returns>
        [Obsolete("Use GetPriceForPriceGroup(pricegroup) instead. This method will be removed in a later version of Zenvalix.")]
        public virtual ShippingMethodPrice GetPriceForCurrency(Currency currency)
        {
            // Several price groups can share a currency. The first one in collection order wins,
            // and null is returned when none match.
            return ShippingMethodPrices.FirstOrDefault(x => x.PriceGroup.Currency == currency);
        }

        /// <summary>
        ///     Returns the ShippingMethodPrice attached to this ShippingMethod with the pricegroup that has been passed in
        /// </summary>
        /// <param name="priceGroup">the pricegroup you want the ShippingMethodPrice for</param>
        /// <returns>A ShippingMethodPrice or null based on whether or not a shippingmethodprice for the specified pricegroup exists</returns>
        public virtual ShippingMethodPrice GetPriceForPriceGroup(PriceGroup priceGroup)
        {
            // Returns null when no price is set for that group.
            return ShippingMethodPrices.FirstOrDefault(x => x.PriceGroup == priceGroup);
        }

        public virtual IShippingMethodService GetShippingMethodService()
        {
            // A blank or whitespace ServiceName resolves the default service. Otherwise the
            // service registered under that name is resolved.
            return string.IsNullOrWhiteSpace(ServiceName)
                ? ObjectFactory.Instance.Resolve<IShippingMethodService>()
                : ObjectFactory.Instance.Resolve<IShippingMethodService>(ServiceName);
        }

        public virtual ICollection<ShippingMethodPrice> ShippingMethodPrices { get; set; } = new List<ShippingMethodPrice>();

        /// <summary>
        ///     Gets the default PaymentMethod for this carrier. If none is defined, null is returned.
        /// </summary>
        public virtual PaymentMethod DefaultPaymentMethod { get; set; }

        public virtual void AddShippingMethodDescription(ShippingMethodDescription description)
        {
            if (null == description)
            {
                throw new ArgumentNullException("description");
            }

            // Setting the back-reference before adding keeps both sides of the relation in step.
            description.ShippingMethod = this;
            ShippingMethodDescriptions.Add(description);
        }

        public virtual void AddShippingMethodPrice(ShippingMethodPrice shippingMethodPrice)
        {
            if (null == shippingMethodPrice)
            {
                throw new ArgumentNullException("shippingMethodPrice");
            }

            shippingMethodPrice.ShippingMethod = this;
            ShippingMethodPrices.Add(shippingMethodPrice);
        }

        public virtual void AddEligibleCountry(Country country)
        {
            // No null or duplicate check is made.
            EligibleCountries.Add(country);
        }

        public virtual void ClearEligibleCountries()
        {
            ClearList(EligibleCountries);
        }

        public virtual void AddEligiblePaymentMethod(PaymentMethod paymentMethod)
        {
            EligiblePaymentMethods.Add(paymentMethod);
        }

        public virtual void ClearEligibilePaymentMethods()
        {
            ClearList(EligiblePaymentMethods);
        }

        private void ClearList<T>(ICollection<T> list)
        {
            // Items are removed one at a time, and each Remove must succeed or the loop never
            // ends. An empty collection is left untouched.
            while (list.Count > 0)
            {
                list.Remove(list.First());
            }
        }

        public virtual void ClearEligibleProductCatalogGroups()
        {
            ClearList(EligibleProductCatalogGroups);
        }

        public virtual void AddEligibleProductCatalogGroup(ProductCatalogGroup productCatalogGroup)
        {
            EligibleProductCatalogGroups.Add(productCatalogGroup);
        }

        public virtual void RemoveShippingMethodPrice(ShippingMethodPrice shippingMethodPrice)
        {
            // An absent price is ignored. The removed price keeps its ShippingMethod reference.
            ShippingMethodPrices.Remove(shippingMethodPrice);
        }
    }
}
