/*
 * Serves read-only JSON views of the "Content" tree to authenticated callers. The parameterless
 * endpoint looks up the tree's root item and passes its node type and id to the two-argument
 * endpoint, so it returns the root's children. The single-id endpoint returns one content item as
 * a NodeItem. Both responses clear Url, fill in Guid from Id when needed, and write enums as
 * names.
 */
using System;
using System.Linq;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ZenvaLix.Content;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.Web;
using ZenvaLix.Web.Models;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("zenvalixapi/v2/content")]
    public class ContentApiController : System.Web.Http.ApiController
    {
        /// <summary>
        /// Resolved from ObjectFactory on every access, not cached.
        /// </summary>
        public IContentService ContentService
        {
            get { return ObjectFactory.Instance.Resolve<IContentService>(); }
        }

        [Route("")]
        public IHttpActionResult Get()
        {
            var rootItem = GetTreeNodeService().RootItem();
            return Get(rootItem.NodeType, rootItem.Id);
        }

        [Route("{nodeId}")]
        public IHttpActionResult Get(string nodeId)
        {
            var content = ContentService.GetContent(nodeId);

            var jsonSerializerSettings = new JsonSerializerSettings();
            // StringEnumConverter writes enum values as their names instead of numbers.
            jsonSerializerSettings.Converters.Add(new StringEnumConverter());

            var item = new NodeItem
            {
                Id = content.Id,
                Guid = content.Id.ToGuidOrEmpty(),
                Name = content.Name,
                Url = null,
                Icon = content.Icon
            };

            return Json(item, jsonSerializerSettings);
        }

        [Route("{nodeType}/{nodeId}")]
        public IHttpActionResult Get(string nodeType, string nodeId)
        {
            // ToList materializes the children so ForEach can change each item before
            // serialization.
            var result = GetTreeNodeService().Children(nodeType, nodeId).ToList();
            result.ForEach(item =>
            {
                item.Url = null;
                // A non-empty Guid is kept; only Guid.Empty is replaced by one derived from Id.
                item.Guid = item.Guid == Guid.Empty ? item.Id.ToGuidOrEmpty() : item.Guid;
            });

            var jsonSerializerSettings = new JsonSerializerSettings();
            jsonSerializerSettings.Converters.Add(new StringEnumConverter());
            return Json(result, jsonSerializerSettings);
        }

        private ITreeNodeService GetTreeNodeService()
        {
            // The tree service is selected by the "Content" key, matching the tree this controller
            // serves.
            return
                ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>().GetTreeNodeService(
                    "Content");
        }
    }
}
