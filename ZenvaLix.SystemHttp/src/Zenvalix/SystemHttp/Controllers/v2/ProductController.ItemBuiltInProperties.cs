/*
 * Copies built-in catalog fields from a query result item onto a dynamic product object. Each
 * value is wrapped in an anonymous object that pairs it with a fixed Guid Id, and that Id is the
 * same for that field on every product. Image fields also carry a name and URL, and definition
 * carries its name. The method is virtual, so a subclass can override the mapping.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using ZenvaLix.Api;
using ZenvaLix.Api.Extensions;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Extensions;
using ZenvaLix.SystemHttp.Models.v2.Catalog;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    public partial class ProductController : ApiController
    {
        /// <summary>
        /// The product must accept new members at run time, or the first assignment fails when it
        /// binds. Assigning to a member that already exists replaces it.
        /// </summary>
        public virtual void AddBuiltInProperties(dynamic product, ProductsBuiltInPropertiesQueryResult.Item item)
        {
            product.Sku = new { Value = item.Sku, Id = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B") };
            product.VariantSku = new { Value = item.VariantSku, Id = new Guid("F6EA1847-2A0B-42D0-8255-33970AC868E2") };
            product.Name = new { Value = item.Name, Id = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A") };
            product.DisplayName = new { Value = item.DisplayName, Id = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B") };
            product.CreatedBy = new { Value = item.CreatedBy, Id = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D") };
            product.CreatedOn = new { Value = item.CreatedOn, Id = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423") };
            product.ModifiedBy = new { Value = item.ModifiedBy, Id = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D") };
            product.ModifiedOn = new { Value = item.ModifiedOn, Id = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B") };
            product.Guid = new { Value = item.Guid, Id = new Guid("267C422B-A632-4D2C-9066-5D210C748178") };
            product.DisplayOnWebsite = new { Value = item.DisplayOnWebsite, Id = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C") };
            product.SortOrder = new { Value = item.SortOrder, Id = new Guid("7FF733F7-689E-416F-95F7-EC4DD179829B") };
            product.LongDescription = new { Value = item.LongDescription, Id = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D") };
            product.ShortDescription = new { Value = item.ShortDescription, Id = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5") };
            // Filtering the one-element array gives an empty Value when the image id is null or
            // empty; for example "" yields [] while "abc" yields ["abc"]. Name and Url are copied
            // either way.
            product.PrimaryImage = new { Value = new[] {item.PrimaryImageId}.Where(i=>!String.IsNullOrEmpty(i)).ToArray(), Name = item.PrimaryImageName, Url = item.PrimaryImageUrl, Id = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79") };
            product.ThumbnailImage = new { Value = new[] {item.ThumbnailImageId}.Where(i=>!String.IsNullOrEmpty(i)).ToArray(), Name = item.ThumbnailImageName, Url = item.ThumbnailImageUrl, Id = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B") };
            // item.Definition is dereferenced here, so a null Definition throws after every
            // earlier property has already been set. Its Guid goes into a one-element array, like
            // the image Values.
            product.Definition = new { Name = item.Definition.Name, Value = new Guid[] { item.Definition.Guid }, Id = new Guid("B2E32074-8C38-4159-8F8A-FF2151774603") };
        }
    }
}
