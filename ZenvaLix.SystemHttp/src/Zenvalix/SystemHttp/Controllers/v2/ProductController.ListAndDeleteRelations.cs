/*
 * Serves two product endpoints. The listing reads one page of products limited to the catalogs
 * that SecurityService returns, fetches those products' properties in a second query, and merges
 * metadata, built-in fields, properties and prices into one dynamic object per product. The delete
 * endpoint runs inside a single TransactionScope. For each request item it looks up both products
 * and the relation type, checks access, removes the forward relation and, if asked, the reverse
 * one, and runs the save pipeline. Known exception types are mapped to HTTP status codes.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Transactions;
using System.Web.Http;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Presentation.Url;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Infrastructure;
using System.Net;
using Newtonsoft.Json.Linq;
using PriceGroup = ZenvaLix.EntitiesV2.PriceGroup;
using Product = ZenvaLix.EntitiesV2.Product;
using ProductCatalog = ZenvaLix.EntitiesV2.ProductCatalog;
using ProductCatalogGroup = ZenvaLix.EntitiesV2.ProductCatalogGroup;
using ProductPrice = ZenvaLix.EntitiesV2.ProductPrice;
using ProductRelation = ZenvaLix.EntitiesV2.ProductRelation;
using ProductRelationType = ZenvaLix.EntitiesV2.ProductRelationType;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    public partial class ProductController : ApiController
    {
        [HttpGet, Route("{cultureCode}")]
        public async Task<IHttpActionResult> GetProducts([FromUri] string cultureCode,
            int? limit = 30,
            int? startAt = null,
            string searchTerm = "",
            string sort = "",
            bool includeVariants = false
        )
        {
            // The catalog Guids go into the product query as ProductCatalogGuids, so the page is
            // built only from catalogs this lookup yields.
            var productCatalogGuids = SecurityService.GetProductCatalogs().Select(x => x.Guid).ToList();

            // An explicit null limit or startAt falls back to 30 and 0, the same as the parameter
            // defaults.
            var products = ProductsQuery.Execute(new ProductsBuiltInPropertiesQueryArgs
            {
                CultureCode = cultureCode,
                Limit = limit ?? 30,
                StartAtIndex = startAt ?? 0,
                SearchTerm = searchTerm,
                Sort = sort,
                IncludeVariants = includeVariants,
                ProductCatalogGuids = productCatalogGuids
            });
            // Limit is int.MaxValue so that all properties of the page's products come back in one
            // call. The product query has already bounded how many products there are.
            var properties = ProductsPropertiesQuery.Execute(new ProductsPropertiesQueryArgs
            {
                ProductGuids = products.Items.Select(x => x.Guid).ToList(),
                CultureCode = cultureCode,
                Limit = int.MaxValue,
                Sort = sort
            });

            var responseProducts = new List<object>();

            foreach (var product in products.Items)
            {
                dynamic dynamicProduct = new ExpandoObject();

                MapMetadata(dynamicProduct, product.Definition.Guid, product.Definition.Name, product.Guid, product.CreatedBy, product.CreatedOn, product.ModifiedBy, product.ModifiedOn, "product");
                AddBuiltInProperties(dynamicProduct, product);

                // Each product scans the whole property result for its own rows, and the mapped
                // Guid is the product's Guid.
                var productProperties = properties.Items.Where(x => x.ProductGuid == product.Guid);
                MapProperties(dynamicProduct, productProperties.Select(x => new Property
                {
                    Editor = x.Editor,
                    Guid = x.ProductGuid,
                    Name = x.Name,
                    Selected = x.Selected,
                    Value = x.Value,
                    DefinitionFieldGuid = x.DefinitionFieldGuid
                }).ToList());

                responseProducts.Add(dynamicProduct);
            }

            // AddPrices is called only when the page has products, so it never receives an empty
            // Guid list.
            if (products.Items.Any())
            {
                AddPrices(responseProducts, products.Items.Select(x => x.Guid).ToList());
            }

            // The Json result is executed into an HttpResponseMessage so that a header can be
            // added before it is returned. The new token can never be cancelled.
            var response = await Json(responseProducts, ViewHelpers.CamelCase).ExecuteAsync(new System.Threading.CancellationToken());
            // TotalCount counts matches across all pages, not just this one. For example, a
            // TotalCount of 95 with limit 30 lets a client work out four pages.
            response.Headers.Add("X-total-count", products.TotalCount.ToString());

            return ResponseMessage(response);
        }

        [HttpDelete, Route("{productGuid:guid}/related-products")]
        public IHttpActionResult Delete([FromUri] Guid productGuid, [FromBody]List<DeleteProductRelationRequest> request)
        {
            try
            {
                // Completing the scope only after every item means a NotFoundException on, say,
                // the third item leaves the ambient transaction uncommitted, including the earlier
                // items' deletions.
                using (var scope = new TransactionScope())
                {
                    // An unknown main product fails the whole request with 404 before any item is
                    // processed.
                    var product = ProductRepository.SingleOrDefault(p => p.Guid == productGuid) ?? throw new NotFoundException($"The Product with Guid {productGuid} does not exist in the database.");

                    // An empty list changes nothing and still returns 200.
                    foreach (var deleteProductRelationRequest in request)
                    {
                        var otherProduct = ProductRepository.SingleOrDefault(p => p.Guid == deleteProductRelationRequest.RelatedProductGuid) ?? throw new NotFoundException($"The Product with Guid {deleteProductRelationRequest.RelatedProductGuid} does not exist in the database.");

                        AssertAccess(product);
                        AssertAccess(otherProduct);

                        var relationType = ProductRelationTypeRepository.SingleOrDefault(p => p.Guid == deleteProductRelationRequest.RelationType) ?? throw new NotFoundException($"The ProductRelationType with Guid {deleteProductRelationRequest.RelationType} does not exist in the database.");
                        // Only the first relation that matches product, related product and type
                        // is removed.
                        var existingRelation = ProductRelationRepository.Select(relation => relation.Product == product && relation.RelatedProduct == otherProduct && relation.ProductRelationType == relationType).FirstOrDefault();

                        // A missing relation is not an error, so repeating a delete still
                        // succeeds.
                        if (existingRelation != null)
                        {
                            ProductRelationRepository.Delete(existingRelation);
                        }

                        // TwoWay also removes the mirror entry of the same type, where the two
                        // products swap roles.
                        if (deleteProductRelationRequest.TwoWay)
                        {
                            var deleteOtherEntry = ProductRelationRepository.Select(relation => relation.Product == otherProduct && relation.RelatedProduct == product && relation.ProductRelationType == relationType).FirstOrDefault();

                            if (deleteOtherEntry != null)
                            {
                                ProductRelationRepository.Delete(deleteOtherEntry);
                            }
                        }

                        // Both products go through the save pipeline once per item, so the main
                        // product is saved as many times as there are items.
                        SaveProductPipeline.Execute(product);
                        SaveProductPipeline.Execute(otherProduct);
                    }

                    // Reached only if every item succeeded. Any exception thrown earlier skips it.
                    scope.Complete();
                }

                return Ok();
            }
            catch (NotFoundException exception)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, exception.Message));
            }
            catch (ArgumentNullException argumentNullException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, argumentNullException.Message));
            }
            catch (Exceptions.UnauthorizedException unauthorizedException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, unauthorizedException.Message));
            }
            catch (InvalidOperationException invalidOperationException)
            {
                // SingleOrDefault in LINQ throws InvalidOperationException when more than one row
                // matches, so a duplicate Guid would surface here as 409.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Conflict, invalidOperationException.Message));
            }
            catch (Exceptions.ValidationException validationException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, validationException.Message));
            }
        }
    }
}
