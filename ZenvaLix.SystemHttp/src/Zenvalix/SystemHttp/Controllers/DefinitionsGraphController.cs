using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Services;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers
{
    /// <summary>
    /// Every action in this controller requires a signed-in user in SettingsRole, because the
    /// attributes sit on the class. Routes resolve under "zenvalixapi/Definitions".
    /// </summary>
    [RoutePrefix("zenvalixapi/Definitions")]
    [IsAuthenticated, IsInRole(typeof(SettingsRole))]
    public class DefinitionsGraphController : ApiController
    {
        /// <summary>
        ///     Gets the definition graph for productDefinitions.
        /// </summary>
        [Route("Definitiongraph")]
        public IHttpActionResult Get()
        {
            // The service is resolved on each request rather than injected.
            var provider = ObjectFactory.Instance.Resolve<IDefinitionGraphService>();
            var graph = provider.BuildProductDefinitionGraph();
            return Ok(graph);
        }

        /// <summary>
        ///     Gets the definition graph for a given definition id.
        /// </summary>
        /// <param name="id">The unique identifier of the definition.</param>
        [Route("Definitiongraph/{id}")]
        public IHttpActionResult Get(int id)
        {
            var provider = ObjectFactory.Instance.Resolve<IDefinitionGraphService>();
            // The id is passed on unchecked; an unknown id is left to the service.
            var graph = provider.BuildDefinitionGraph(id);
            return Ok(graph);
        }
    }
}
