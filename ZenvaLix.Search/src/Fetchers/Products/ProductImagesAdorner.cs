/*
 * Fills each product's thumbnail and primary image URLs by resolving the media ids stored on the
 * product through the image service, and a missing media id gives a null URL. A failure stops the
 * loop and is rethrown as ProductImagesAdornerException with the product's Guid. The culture
 * overload leaves products unchanged.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Exceptions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Fetchers.Products
{
    public class ProductImagesAdorner : IAdorn<Product>
    {
        [Mandatory]
        public IImageService ImageService { get; set; }

        public void Adorn(IEnumerable<Product> products)
        {
            foreach (var product in products)
            {
                try
                {
                    string thumbnailImageMediaId = product["ThumbnailImageMediaId"] != null ? ImageService.GetImage((string)product["ThumbnailImageMediaId"]).Url : null;
                    string primaryImageMediaId = product["PrimaryImageMediaId"] != null ? ImageService.GetImage((string)product["PrimaryImageMediaId"]).Url : null;

                    // Both URLs are resolved before either is assigned, so a failed lookup leaves
                    // this product's image URLs as they were.
                    product.ThumbnailImageUrl = thumbnailImageMediaId;
                    product.PrimaryImageUrl = primaryImageMediaId;
                }
                catch (Exception ex)
                {
                    if (product == null) throw;
                    throw new ProductImagesAdornerException(string.Format("The following product with id: '{0}' failed.", product.Guid), ex);
                }
            }
        }

        public void Adorn(IEnumerable<Product> localizedProducts, CultureInfo culture)
        {
        }
    }
}
