/*
 * Converts a catalogue product into the reporting service's product, with its variants and
 * property values. ConvertToServiceProduct copies SKU, name and creation date, then fills variants
 * through ConvertToServiceVariant and properties through ConvertToServiceProperties, which each
 * variant also uses for its own properties. Nothing is shared between calls, so each conversion
 * stands alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1;

namespace ZenvaLix.BelvoTra.Reporting.Helpers
{
    public class BelvoTraProductHelper
    {
        internal static ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1.Product ConvertToServiceProduct(EntitiesV2.Product product)
        {
            // A null product gives null instead of an exception, so callers must handle a null
            // result.
            if (product == null) return null;
            var serviceProduct = new ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1.Product
                {
                    Sku = product.Sku,
                    Name = product.Name,
                    DateCreated = product.CreatedOn
                };

            // Variants and properties stay unset rather than empty when the product has none.
            if (product.Variants != null && product.Variants.Any())
            {
                serviceProduct.Variants = ConvertToServiceVariants(product.Variants);
            }
            if (product.ProductProperties != null && product.ProductProperties.Any())
            {
                serviceProduct.Properties = ConvertToServiceProperties(product.ProductProperties);
            }

            return serviceProduct;
        }

        /// <summary>
        /// Each key is a property's definition field name and each value is its stored text.
        /// </summary>
        private static IDictionary<string, string> ConvertToServiceProperties(IEnumerable<ProductProperty> productProperties)
        {
            // ToDictionary throws if two properties share a definition field name.
            return productProperties.ToDictionary(p => p.ProductDefinitionField.Name, p => p.Value);
        }

        private static ICollection<ProductVariant> ConvertToServiceVariants(IEnumerable<EntitiesV2.Product> variants)
        {
            // Variants are product entities in their own right, each converted separately in the
            // order given.
            return variants.Select(ConvertToServiceVariant).ToList();
        }

        private static ProductVariant ConvertToServiceVariant(EntitiesV2.Product variant)
        {
            double? price =  null;
            // The unit price is the highest price across price groups, ignoring currency; with no
            // non-null price it stays null. For example, prices 10 and 12.5 give 12.5.
            if(variant.ProductPrices.Any(p => p.Price != null))
            {
                // Filtering out null prices before Max matters: the Any check above keeps Max from
                // running on an empty sequence, which would throw.
                price = Convert.ToDouble(variant.ProductPrices.Where(p => p.Price != null).Max(p => p.Price.Amount));
            }

            var serviceVariant = new ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1.ProductVariant
            {
                VariantSku = variant.VariantSku,
                DateCreated = variant.CreatedOn,
                Name = variant.Name,
                UnitPrice = price
            };

            // Variant properties follow the product's rule, so a variant without properties leaves
            // Properties unset.
            if (variant.ProductProperties != null && variant.ProductProperties.Any())
            {
                serviceVariant.Properties = ConvertToServiceProperties(variant.ProductProperties);
            }

            return serviceVariant;
        }
    }
}
