using System.Web.Http;

namespace Zenvalix.SystemHttp.Controllers.v2
{
    public partial class ProductController : ApiController
    {
    }
}
