/*
 * Serves the image picker's media tree as JSON to authenticated callers. The parameterless route
 * looks up the image tree's root and hands its type and id to the two-segment route, which returns
 * that node's children, with image URLs filled in for every child whose type is not a folder. The
 * single-segment route returns one image as a NodeItem. Services are resolved from ObjectFactory
 * on each use, and enums in every response are written as strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using Newtonsoft.Json;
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
    [RoutePrefix("zenvalixapi/v2/media")]
    public class MediaApiController : ApiController
    {
        /// <summary>
        /// Resolved again on every access; nothing is cached on the controller.
        /// </summary>
        public IImageService ImageService
        {
            get { return ObjectFactory.Instance.Resolve<IImageService>(); }
        }

        [Route("")]
        public IHttpActionResult Get()
        {
            var itemType = Constants.ImagePicker.Image;
            var root = GetTreeNodeService(itemType).RootItem();

            // The response is the root's children, not the root node itself.
            return Get(root.NodeType, root.Id);
        }

        [Route("{nodeId}")]
        public IHttpActionResult Get(string nodeId)
        {
            var typeHandler = ImageService.GetImage(nodeId);

            var serializerSettings = new JsonSerializerSettings();
            serializerSettings.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());

            var typeHandlerNodeItem = new NodeItem
            {
                Id = typeHandler.Id,
                Guid = typeHandler.Id.ToGuidOrEmpty(),
                Name = typeHandler.Name,
                Url = typeHandler.Url,
                Icon = typeHandler.Icon
            };

            return Json(typeHandlerNodeItem, serializerSettings);
        }

        [Route("{nodeType}/{nodeId}")]
        public IHttpActionResult Get(string nodeType, string nodeId)
        {
            var itemType = Constants.ImagePicker.Image;
            // ToList makes the URL assignments below change the same objects that get serialized;
            // a lazily re-enumerated sequence could yield fresh items without URLs.
            var nodeItems = GetTreeNodeService(itemType).Children(nodeType, nodeId).ToList();
            AddUrlsToAllExceptOf(nodeItems, Constants.ImagePicker.Folder);

            var serializerSettings = new JsonSerializerSettings();
            serializerSettings.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());
            return Json(nodeItems, serializerSettings);
        }

        private ITreeNodeService GetTreeNodeService(string serviceType)
        {
            var treeNodeServiceProvider = ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>();
            return treeNodeServiceProvider.GetTreeNodeService(serviceType);
        }

        private void AddUrlsToAllExceptOf(IEnumerable<NodeItem> nodeItems, string excludedItem)
        {
            var imageService = ObjectFactory.Instance.Resolve<IImageService>();
            // String != is ordinal and case-sensitive, so only a NodeType exactly equal to the
            // folder constant is skipped.
            foreach (var nodeItem in nodeItems.Where(x => x.NodeType != excludedItem))
            {
                // Costs one GetImage call per non-folder child.
                nodeItem.Url = imageService.GetImage(nodeItem.Id).Url;
            }
        }
    }
}
