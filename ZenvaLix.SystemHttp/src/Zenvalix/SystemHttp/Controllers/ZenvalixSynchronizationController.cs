/*
 * Builds a spreadsheet download of the products returned for one category. The action loads the
 * category and checks that the current user may access its product catalog. It gathers the
 * products and converts them to a DataTable, then to a stream, through two resolved transformers.
 * It returns that stream as the response body, with an attachment file name set on the ASP.NET
 * response.
 */
using System.Web;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using System.IO;
using System.Security;
using ZenvaLix.Extensions;
using System.Net.Http;
using ZenvaLix.SystemHttp.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Synchronization;
using System.Data;

namespace ZenvaLix.SystemHttp.Controllers
{
  [RoutePrefix("Zenvalixapi/Synchronization")]
  [IsAuthenticated]
  public class ZenvalixSynchronizationController : ApiController
  {
    [Route("exportProductForCategory")]
    public HttpResponseMessage GetExportProductForCategory(int categoryId)
    {
      var categoryRepository = ObjectFactory.Instance.Resolve<IRepository<Category>>();
      var productsForCategoryGetter = ObjectFactory.Instance.Resolve<IGetProductsForCategory>();
      var productToDataTableTransformer = ObjectFactory.Instance.Resolve<ITransform<IEnumerable<Product>, DataTable>>();
      var dataTableToStreamTransformer = ObjectFactory.Instance.Resolve<ITransform<DataTable, Stream>>();
      var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

      var category = categoryRepository.Get(categoryId);

      // Access is checked on the category's product catalog, not on the category itself. A denied
      // user gets a SecurityException rather than an HTTP status result.
      if (!securityService.UserCanAccess(category.ProductCatalog))
      {
        throw new SecurityException($"User has no read access to catalog: {category.ProductCatalog.Name}");
      }

      // ToList materialises the product sequence once, before the two transforms run.
      var products = productsForCategoryGetter.GetProductsForCategory(category.Guid).ToList();

      var productAsDataTable = productToDataTableTransformer.Transform(products);
      var contentAsStream = dataTableToStreamTransformer.Transform(productAsDataTable);

      // The header is set on HttpContext's response, not on the returned message. The name ends in
      // .xlsx and embeds the category display name plus ToShortDateString, which follows the
      // current culture's date format.
      HttpContext.Current.Response.AddHeader("Content-Disposition", $"attachment; filename=ZenvalixExport-ProductsInCategory-{category.DisplayName()}-{DateTime.Now.ToShortDateString()}.xlsx");

      var response = Request.CreateResponse();

      response.Content = new StreamContent(contentAsStream);

      return response;
    }
  }
}
