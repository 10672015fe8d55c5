using System.Web.Http;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    public partial class ProductController : ApiController
    {
    }
}
