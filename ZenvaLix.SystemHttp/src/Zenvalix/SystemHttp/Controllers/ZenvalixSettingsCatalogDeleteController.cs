/*
 * Deletes a price group or a product relation type through pipelines resolved by name from
 * ObjectFactory, behind the class-level authentication and settings-role attributes. Each action
 * looks the entity up by its route id, answers 400 with a message if it is missing, and otherwise
 * runs the pipeline and answers 200.
 */
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers
{
    [IsAuthenticated]
    [RoutePrefix("Zenvalixapi/Settings/Catalog")]
	[IsInRole(typeof(SettingsRole))]
    public class ZenvalixSettingsCatalogDeleteController: ApiController
    {
        [Route("PriceGroup/{priceGroupId}/delete")]
        public IHttpActionResult DeleteCatalogPriceGroup(int priceGroupId)
        {
            // The name "DeletePriceGroup" must match the pipeline's registration key, and the same
            // holds for "DeleteProductRelationType" below.
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<PriceGroup>>("DeletePriceGroup");
            var priceGroup = PriceGroup.Get(priceGroupId);
            if (priceGroup == null)
            {
                return this.BadRequest(string.Format("Price Group with id {0} was not found", priceGroupId));
            }

            // The action makes no per-item access check of its own; the class attributes are what
            // guard it.
            pipeline.Execute(priceGroup);
            return this.Ok();
        }

        [Route("ProductRelation/{productRelationTypeId}/delete")]
        public IHttpActionResult DeleteProductRelationType(int productRelationTypeId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<ProductRelationType>>("DeleteProductRelationType");
            var productRelationType = ProductRelationType.Get(productRelationTypeId);
            if (productRelationType == null)
            {
                return this.BadRequest(string.Format("Product Relation Type with id {0} was not found", productRelationTypeId));
            }

            pipeline.Execute(productRelationType);
            return this.Ok();
        }
    }
}
