/*
 * Streams the products of one category as a downloadable attachment, after checking that the
 * current user can access the category's product catalog. The category is loaded by id and
 * checked, and its products are then collected by the category Guid. They are turned into a
 * DataTable, the table is turned into a Stream, the attachment is named, and the stream is wrapped
 * in the response.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Web;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Synchronization;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("zenvalixapi/Synchronization")]
    [IsAuthenticated]
    public class ZenvalixSynchronizationController : ApiController
    {
        /// <summary>
        /// categoryId does not appear in the route template, so Web API binds it from the query
        /// string, as in exportProductForCategory?categoryId=12.
        /// </summary>
        [Route("exportProductForCategory")]
        public HttpResponseMessage GetExportProductForCategory(int categoryId)
        {
            var categoryRepository = ObjectFactory.Instance.Resolve<IRepository<Category>>();
            var getProductsForCategory = ObjectFactory.Instance.Resolve<IGetProductsForCategory>();
            var productTransform = ObjectFactory.Instance.Resolve<ITransform<IEnumerable<Product>, DataTable>>();
            var streamTransform = ObjectFactory.Instance.Resolve<ITransform<DataTable, Stream>>();
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            var category = categoryRepository.Get(categoryId);

            // A failed check throws SecurityException instead of returning a status result, and
            // the message names the catalog.
            if (!securityService.UserCanAccess<ProductCatalog>(category.ProductCatalog))
                throw new SecurityException("User has no read access to catalog: " + category.ProductCatalog.Name);

            var productsInCategory = getProductsForCategory.GetProductsForCategory(category.Guid).ToList();
            var dataTable = productTransform.Transform(productsInCategory);
            Stream stream = streamTransform.Transform(dataTable);

            // The file name joins a fixed prefix, the category's display name and today's short
            // date in the server's current culture, with an .xlsx extension.
            HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment; filename=ZenvalixExport-ProductsInCategory-" + category.DisplayName() + "-" + System.DateTime.Now.ToShortDateString() + ".xlsx");

            var response = Request.CreateResponse();
            response.Content = new StreamContent(stream);

            return response;
        }
    }
}
