/*
 * Handles DELETE requests for price groups and product relation types, and adds a helper that
 * reads localized text from the Admin global resources, falling back to the key itself.
 */
using System.Globalization;
using System.Web;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Api.Web.Services.Settings.Catalog
{
    [Route("/Settings/Catalog/PriceGroup/{PriceGroupId}/delete")]
    public class DeleteCatalogPriceGroup : IReturnVoid
    {
        public int PriceGroupId { get; set; }
    }

    [Route("/Settings/Catalog/ProductRelation/{ProductRelationId}/delete")]
    public class DeleteCatalogProductRelation : IReturnVoid
    {
        public int ProductRelationId { get; set; }
    }

    public class SettingsCatalogService : Service, IPelbeRenService
    {
        public void Delete(DeleteCatalogPriceGroup request)
        {
            PriceGroup.Delete(x => x.PriceGroupId == request.PriceGroupId);
        }

        public void Delete(DeleteCatalogProductRelation request)
        {
            // The route's ProductRelationId is matched against ProductRelationTypeId, so the id
            // given is that of a relation type.
            ProductRelationType.Delete(x => x.ProductRelationTypeId == request.ProductRelationId);
        }
    }

    static class Helpers
    {
        public static string GetLocalizedResourceText(string key, CultureInfo culture)
        {
            var global = HttpContext.GetGlobalResourceObject("Admin", key, culture);
            // A missing resource gives back the key; for example, a key SaveButton with no entry
            // returns SaveButton, so the result is never null for a non-null key.
            return global == null
                       ? key
                       : global.ToString();
        }
    }
}
