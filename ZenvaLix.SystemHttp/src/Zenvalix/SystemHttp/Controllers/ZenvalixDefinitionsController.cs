/*
 * Returns definition graphs built by the definition graph service to authenticated users in the
 * settings role. Without an id it returns the product definition graph, and with an id the graph
 * built for that id. Each result goes back in 200 OK exactly as the service produced it.
 */
namespace ZenvaLix.SystemHttp.Controllers
{
    using global::System;
    using global::System.Web.Http;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.SystemHttp.Attributes;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Services;
    using global::ZenvaLix.Services.Models;

    [RoutePrefix("zenvalixapi/Definitions")]
    [IsAuthenticated]
    [IsInRole(typeof(SettingsRole))]
    public class ZenvalixDefinitionsController : ApiController
    {
        [System.Web.Http.Route("Definitiongraph")]
        public IHttpActionResult Get()
        {
            var graphNodes = ObjectFactory.Instance.Resolve<IDefinitionGraphService>().BuildProductDefinitionGraph();
            return this.Ok(graphNodes);
        }

        [System.Web.Http.Route("Definitiongraph/{id}")]
        public IHttpActionResult Get(int id)
        {
            var graphNodes = ObjectFactory.Instance.Resolve<IDefinitionGraphService>().BuildDefinitionGraph(id);
            return this.Ok(graphNodes);
        }
    }
}
