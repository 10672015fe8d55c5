/*
 * Sets each product's slug from the slug service only in the per-culture overload; the
 * culture-free overload does nothing, and the culture argument itself is not passed on. A failure
 * stops the loop and is rethrown as ProductSlugAdornerException.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Exceptions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Slugs;

namespace ZenvaLix.Search.Fetchers.Products
{
    public class ProductSlugAdorner : IAdorn<Product>
    {
        [Mandatory]
        public ISlugService Service { get; set; }

        public void Adorn(IEnumerable<Product> items)
        {
        }

        public void Adorn(IEnumerable<Product> localizedItems, CultureInfo culture)
        {
            foreach (var localizedItem in localizedItems)
            {
                try
                {
                    localizedItem.Slug = Service.GenerateSlug(localizedItem);
                }
                catch (Exception ex)
                {
                    // A null item has no Guid to report, so the original exception is rethrown
                    // unchanged.
                    if (localizedItem == null) throw;
                    throw new ProductSlugAdornerException(string.Format("The following product with id: '{0}' failed.", localizedItem.Guid), ex);
                }
            }
        }
    }
}
