/*
 * Adds per-price-group unit prices to dynamic product records, and handles a PATCH endpoint that
 * links one product to a list of other products under a given relation type. AddPrices looks up
 * the caller's price groups and runs one price query for all the given products. It then writes
 * each price onto the matching record, keyed by price group name. Upsert checks the main product,
 * the relation type and the caller's access. For each related product it then opens its own
 * transaction, creates the relation in one or both directions through CreateRelation, saves both
 * products and reports a status code for that item.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Transactions;
using System.Threading.Tasks;
using System.Web.Http;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Services;
using ZenvaLix.Linq;
using ZenvaLix.Search.Extensions;
using ZenvaLix.SystemHttp.Models;
using EntitiesV2 = ZenvaLix.EntitiesV2;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Pipelines;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    public partial class ProductController : ApiController
    {
        /// <summary>
        /// Each item in productData is treated both as a dynamic object exposing Meta.EntityGuid
        /// and as a string-keyed dictionary, so the records must support both views.
        /// </summary>
        private void AddPrices(dynamic productData, IList<Guid> productGuids)
        {
            List<Guid> priceGroupGuids = SecurityService
                            .GetPriceGroups()
                            .Select(x => x.Guid)
                            .ToList();

            // When the caller has no price groups, the query is skipped and every record is left
            // unchanged.
            if (!priceGroupGuids.Any())
            {
                return;
            }
            
            ProductsUnitPriceQueryArgs priceArgs = new ProductsUnitPriceQueryArgs
            {
                ProductGuids = productGuids,
                PriceGroupGuids = priceGroupGuids,
                MinimumQuantity = 1 //Ignore minimum quantity
            };

            IList<ProductsUnitPriceQueryResult.Item> priceQueryResults = ProductsUnitPriceQuery.Execute(priceArgs).Items;

            // Grouping once lets each record find all its prices without scanning the full result
            // again; GroupBy keys are unique, so the SingleOrDefault below matches at most one
            // group.
            List<IGrouping<Guid, ProductsUnitPriceQueryResult.Item>> groupedByProductGuid = priceQueryResults.GroupBy(x => x.ProductGuid).ToList();
            
            foreach (dynamic expandoProduct in productData)
            {
                IDictionary<string, object> productDictionary = expandoProduct as IDictionary<string, object>;

                IGrouping<Guid, ProductsUnitPriceQueryResult.Item> prices = groupedByProductGuid.SingleOrDefault(x => x.Key == expandoProduct.Meta.EntityGuid);

                // Products with no price rows get no price keys at all.
                if (prices != null)
                {
                    foreach (ProductsUnitPriceQueryResult.Item queryResult in prices)
                    {
                        // The dictionary indexer overwrites, so if two rows share a price group
                        // name for one product, only the last one enumerated remains on the
                        // record.
                        productDictionary[queryResult.PriceGroupName] = new {UnitPrice = queryResult.UnitPrice, PriceGroupGuid = queryResult.PriceGroupGuid, MinimumQuantity = queryResult.MinimumQuantity};
                    }
                }
            }
        }

        [HttpGet]
        [Route("{productGuid:guid}/prices")]
        public async Task<IHttpActionResult> GetPrices([FromUri] Guid productGuid, int minimumQuantity = 0)
        {
            return Ok();
        }

        [HttpPatch]
        [Route("{productGuid:guid}/related-products")]
        public IHttpActionResult Upsert([FromUri] Guid productGuid, [FromBody] UpsertProductRelationRequest multiRequest)
        {
            try
            {
                // A missing main product or a relation type that does not exist fails the whole
                // request through the catch handlers below, unlike missing related products, which
                // are reported per item.
                EntitiesV2.Product product = ProductRepository.SingleOrDefault(p => p.Guid == productGuid);
                
                if (product == null)
                {
                    throw new NotFoundException($"The Product with Guid {productGuid} does not exist in the database.");
                }

                AssertAccess(product);

                EntitiesV2.ProductRelationType relationType = ProductRelationTypeRepository.SingleOrDefault(p => multiRequest.RelationType == p.Guid);

                if (relationType == null)
                {
                    throw new NotFoundException($"The ProductRelationType with Guid {multiRequest.RelationType} does not exist in the database.");
                }

                // ToList runs the lambda while still inside the try, so an exception thrown for
                // any relation escapes to the catch handlers instead of becoming a per-item
                // result.
                UpsertProductRelationResponse response = new UpsertProductRelationResponse
                {
                    Relations = multiRequest.Relations.Select(relation =>
                    {
                        // RequiresNew gives each relation its own transaction, so scopes already
                        // completed for earlier relations stay committed even if a later one
                        // throws.
                        using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew))
                        {

                            EntitiesV2.Product otherProduct = ProductRepository.SingleOrDefault(p => p.Guid == relation.RelatedProductGuid);

                            // A missing related product yields a 404 item and processing moves on
                            // to the next relation.
                            if (otherProduct == null)
                            {
                                return new UpsertProductRelationResponse.Item
                                {
                                    StatusCode = 404,
                                    Message = $"The Product with Guid {relation.RelatedProductGuid} does not exist in the database.",
                                    RelatedProductGuid = relation.RelatedProductGuid
                                };
                            }

                            // Only UnauthorizedException is turned into a 403 item here; any other
                            // exception from AssertAccess propagates out of the whole request.
                            try
                            {
                                AssertAccess(otherProduct);
                            }
                            catch (UnauthorizedException exception)
                            {
                                return new UpsertProductRelationResponse.Item
                                {
                                    StatusCode = 403,
                                    Message = exception.Message,
                                    RelatedProductGuid = relation.RelatedProductGuid
                                };
                            }

                            // In one-way mode only product to otherProduct is created, and
                            // otherDirectionCreated stays false.
                            bool relationCreated = CreateRelation(product, otherProduct, relationType);

                            bool otherDirectionCreated = false;

                            if (multiRequest.TwoWay)
                            {
                                otherDirectionCreated = CreateRelation(otherProduct, product, relationType);
                            }
                            
                            // Both products are saved inside the scope before Complete, so these
                            // saves commit or roll back together with the relation rows.
                            SaveProductPipeline.Execute(product);
                            SaveProductPipeline.Execute(otherProduct);
                            
                            scope.Complete();

                            string relationCreatedText = $"The product relation {(relationCreated ? "was created" : "already exists")}";
                            // For one-way requests the inverse text is null, and it goes through
                            // Compact before the join.
                            string otherDirectionCreatedText = multiRequest.TwoWay ? $"the inverse relation {(otherDirectionCreated ? "was created" : "already exists")}" : null;
                            

                            // Example: TwoWay is true, the forward relation already exists and the
                            // inverse is new, so the status is 201 and the message is "The product
                            // relation already exists and the inverse relation was created"; if
                            // neither direction was new, the status is 304.
                            return new UpsertProductRelationResponse.Item
                            {
                                RelatedProductGuid = relation.RelatedProductGuid,
                                StatusCode = relationCreated || otherDirectionCreated ? 201u : 304u,
                                Message = string.Join(" and ", new[] { relationCreatedText , otherDirectionCreatedText }.Compact())
                            };
                        }
                    }).ToList()
                };

                return Json(response);
            }
            catch (NotFoundException exception)
            {
                return ResponseMessage(
                    Request.CreateErrorResponse(HttpStatusCode.NotFound, exception.Message));
            }
            catch (ArgumentNullException exception)
            {
                return ResponseMessage(
                    Request.CreateErrorResponse(HttpStatusCode.BadRequest, exception.Message));
            }
            catch (UnauthorizedException exception)
            {
                return ResponseMessage(
                    Request.CreateErrorResponse(HttpStatusCode.Forbidden, exception.Message));
            }
            catch (InvalidOperationException exception)
            {
                // InvalidOperationException from any step is reported as 409 Conflict.
                return ResponseMessage(
                    Request.CreateErrorResponse(HttpStatusCode.Conflict, exception.Message));
            }
            catch (ValidationException exception)
            {
                return ResponseMessage(
                    Request.CreateErrorResponse(HttpStatusCode.BadRequest, exception.Message));
            }
        }

        private bool CreateRelation(EntitiesV2.Product product, EntitiesV2.Product otherProduct, EntitiesV2.ProductRelationType relationType)
        {
            var relationCreated = false;
            // A relation counts as existing only when the product, related product and relation
            // type all match, so the same pair under a different type gets a new row.
            var productRelation = ProductRelationRepository.Select(relation => relation.Product == product
                                                                               && relation.RelatedProduct == otherProduct
                                                                               && relation.ProductRelationType == relationType)
                .FirstOrDefault();
            
            if (productRelation == null)
            {
                productRelation = new EntitiesV2.ProductRelation
                {
                    Product = product,
                    RelatedProduct = otherProduct,
                    ProductRelationType = relationType
                };

                relationCreated = true;
            }
            
            // Save runs even when the relation already existed, and the return value reports only
            // whether a new row was built.
            ProductRelationRepository.Save(productRelation);

            return relationCreated;
        }
    }
}
