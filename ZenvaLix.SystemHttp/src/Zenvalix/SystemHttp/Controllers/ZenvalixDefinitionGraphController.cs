/*
 * Returns definition graphs built by IDefinitionGraphService to callers who pass the class-level
 * checks. The parameterless route builds the product definition graph, and the id route builds the
 * graph for one definition id.
 */
using System.Web.Http;
using ZenvaLix.Infrastructure;
using ZenvaLix.Services;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.SystemHttp.Controllers
{
    [IsAuthenticated]
    [RoutePrefix("Zenvalixapi/Definitions")]
    [IsInRole(typeof(SettingsRole))]
    public class ZenvalixDefinitionGraphController : ApiController
    {
        [Route("Definitiongraph")]
        public IHttpActionResult Get()
        {
            var definitionGraphService = ObjectFactory.Instance.Resolve<IDefinitionGraphService>();

            var definitionGraph = definitionGraphService.BuildProductDefinitionGraph();

            return this.Ok(definitionGraph);
        }

        [Route("Definitiongraph/{id}")]
        public IHttpActionResult Get(int id)
        {
            var definitionGraphService = ObjectFactory.Instance.Resolve<IDefinitionGraphService>();

            // The id is bound from the route and passed on unchanged, so an unknown id is handled
            // by the service.
            var definitionGraph = definitionGraphService.BuildDefinitionGraph(id);

            return this.Ok(definitionGraph);
        }
    }
}
