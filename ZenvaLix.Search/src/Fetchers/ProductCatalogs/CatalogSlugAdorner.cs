/*
 * Sets the slug of each product catalog from the slug service once, outside any culture; the
 * culture overload leaves items unchanged. A failure on one catalog stops the loop and is rethrown
 * as CatalogSlugAdornerException carrying that catalog's Guid.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Exceptions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Slugs;

namespace ZenvaLix.Search.Fetchers.ProductCatalogs
{
    public class CatalogSlugAdorner : IAdorn<ProductCatalog>
    {
        [Mandatory]
        public ISlugService Service { get; set; }

        public void Adorn(IEnumerable<ProductCatalog> items)
        {
            foreach (var item in items)
            {
                try
                {
                    item.Slug = Service.GenerateSlug(item);
                }
                catch (Exception ex)
                {
                    // A null item has no Guid to report, so the original exception is rethrown as
                    // it is.
                    if (item == null) throw;
                    throw new CatalogSlugAdornerException(string.Format("The following product catalog with id: '{0}' failed.", item.Guid), ex);
                }
            }
        }

        public void Adorn(IEnumerable<ProductCatalog> localizedItems, CultureInfo culture)
        {
        }
    }
}
