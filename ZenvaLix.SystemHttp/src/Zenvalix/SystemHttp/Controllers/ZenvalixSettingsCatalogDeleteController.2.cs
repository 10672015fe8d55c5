/*
 * Deletes price groups and product relation types through named pipelines. The class attributes
 * limit access to authenticated users in the settings role. The actions add no per-entity
 * permission check: they return 400 Bad Request when the id matches nothing, otherwise run the
 * pipeline and return 200 OK.
 */
namespace ZenvaLix.SystemHttp.Controllers
{
    using global::System.Web.Http;
    using global::ZenvaLix;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Pipelines;
    using global::ZenvaLix.SystemHttp.Attributes;

    [IsAuthenticated]
    [IsInRole(typeof(SettingsRole))]
    [RoutePrefix("zenvalixapi/Settings/Catalog")]
    public class ZenvalixSettingsCatalogDeleteController : ApiController
    {
        [System.Web.Http.Route("PriceGroup/{priceGroupId}/delete")]
        public IHttpActionResult DeleteCatalogPriceGroup(int priceGroupId)
        {
            var deletePriceGroupPipeline = ObjectFactory.Instance.Resolve<IPipeline<PriceGroup>>("DeletePriceGroup");
            var priceGroup = PriceGroup.Get(priceGroupId);

            if (priceGroup == null)
                return this.BadRequest(string.Format("Price Group with id {0} was not found", priceGroupId));

            // Runs only after the null check, so the pipeline always receives a loaded price
            // group.
            deletePriceGroupPipeline.Execute(priceGroup);
            return this.Ok();
        }

        [System.Web.Http.Route("ProductRelation/{productRelationTypeId}/delete")]
        public IHttpActionResult DeleteProductRelationType(int productRelationTypeId)
        {
            var deleteProductRelationTypePipeline = ObjectFactory.Instance.Resolve<IPipeline<ProductRelationType>>("DeleteProductRelationType");
            var productRelationType = ProductRelationType.Get(productRelationTypeId);

            if (productRelationType == null)
                return this.BadRequest(string.Format("Product Relation Type with id {0} was not found", productRelationTypeId));

            // Follows the same order as for price groups: lookup, 400 on a miss, then the
            // pipeline.
            deleteProductRelationTypePipeline.Execute(productRelationType);
            return this.Ok();
        }
    }
}
