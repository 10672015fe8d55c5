/*
 * Sets slugs only in the culture-specific pass, asking the slug service for each localized
 * category; the plain pass does nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Exceptions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Slugs;

namespace ZenvaLix.Search.Fetchers.Categories
{
    public class CategorySlugAdorner : IAdorn<Category>
    {
        [Mandatory]
        public ISlugService Service { get; set; }

        public void Adorn(IEnumerable<Category> items)
        {
        }

        public void Adorn(IEnumerable<Category> localizedItems, CultureInfo culture)
        {
            foreach (var item in localizedItems)
            {
                try
                {
                    // The culture argument is not passed on, so the slug depends on what the item
                    // itself holds; a failure wraps the category Guid and stops the remaining
                    // items.
                    item.Slug = Service.GenerateSlug(item);
                }
                catch (Exception ex) when (item != null)
                {
                    throw new CategorySlugAdornerException($"The following category with id: '{item.Guid}' failed.", ex);
                }
            }
        }
    }
}
