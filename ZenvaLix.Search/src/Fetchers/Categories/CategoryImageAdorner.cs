/*
 * Fills each category's image URL from the image service when the category holds an image media
 * id, and leaves the culture-specific pass empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Exceptions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Fetchers.Categories
{
    public class CategoryImageAdorner : IAdorn<Category>
    {
        [Mandatory]
        public IImageService ImageService { get; set; }

        public void Adorn(IEnumerable<Category> items)
        {
            foreach (var item in items)
            {
                try
                {
                    var imageService = ImageService;
                    var category = item;
                    
                    // A missing id yields a null URL, clearing any earlier value; an id that is
                    // not a string fails the cast and is wrapped below.
                    var mediaUrl = category["ImageMediaId"] != null
                        ? imageService.GetImage((string) category["ImageMediaId"]).Url
                        : null;
                    category.ImageMediaUrl = mediaUrl;
                }
                catch (Exception ex) when (item != null)
                {
                    throw new CategoryImageAdornerException($"The following category with id: '{item.Guid}' failed.", ex);
                }
            }
        }

        public void Adorn(IEnumerable<Category> localizedItems, CultureInfo culture)
        {
            //Image is not locale specific on product, so won't adorn per culture here either.
        }
    }
}
