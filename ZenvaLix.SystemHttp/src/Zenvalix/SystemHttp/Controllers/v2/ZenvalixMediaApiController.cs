/*
 * Serves the media picker's JSON API: a root listing, the children of a tree node, a single image,
 * and a batch of images by id. Tree listings come from the image tree node service and are then
 * given image URLs. Single and batch lookups go straight to the image service and are flattened
 * into NodeItem objects by CreateNodeItem. Every response serializes enums as their names rather
 * than numbers.
 */
using System.Collections.Generic;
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
    [RoutePrefix("Zenvalixapi/v2/media")]
    public class ZenvalixMediaApiController : ApiController
    {
        /// <summary>
        /// Node types, in lower case, that AddUrlToImageNodes treats as containers and leaves
        /// without an image URL; the node's type is lowercased before the check, so 'Folder' also
        /// matches.
        /// </summary>
        public static readonly string[] FolderNodeTypes = { "folder", "album", "medialibrary", "medialibraryfolder" };

        /// <summary>
        /// Resolved from the object factory on each access, so each loop iteration that uses it
        /// performs its own resolve.
        /// </summary>
        public IImageService ImageService
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IImageService>();
            }
        }

        [Route("root")]
        public IHttpActionResult Get()
        {
            var serviceType = Constants.ImagePicker.Image;
            // The root item itself is not returned; its type and id are passed to the two-argument
            // Get, so the response is the list of the root's children.
            var rootItem = GetTreeNodeService(serviceType).RootItem();
            return Get(rootItem.NodeType, rootItem.Id);
        }

        [Route("{nodeId}")]
        public IHttpActionResult Get(string nodeId)
        {
            var node = ImageService.GetImage(nodeId);

            var jsonSerializerSettings = new JsonSerializerSettings();
            jsonSerializerSettings.Converters.Add(new StringEnumConverter());

            var nodeToReturn = CreateNodeItem(node);
            return Json(nodeToReturn, jsonSerializerSettings);
        }

        [Route("")]
        [HttpPost]
        public IHttpActionResult GetMany([FromBody]List<string> mediaGuids)
        {
            var contentList = new List<NodeItem>();
            var jsonSerializerSettings = new JsonSerializerSettings();
            jsonSerializerSettings.Converters.Add(new StringEnumConverter());

            foreach (var mediaGuid in mediaGuids)
            {
                // One image lookup per id; the result list keeps the order of the posted ids, and
                // duplicate ids produce duplicate entries.
                var content = ImageService.GetImage(mediaGuid.ToString());
                contentList.Add(CreateNodeItem(content));
            }

            return Json(contentList, jsonSerializerSettings);
        }

        [Route("{nodeType}/{nodeId}")]
        public IHttpActionResult Get(string nodeType, string nodeId)
        {
            var serviceType = Constants.ImagePicker.Image;
            var nodeItems = GetTreeNodeService(serviceType).Children(nodeType, nodeId).ToList();
            // Sets the URL of every non-folder child to the one the image service reports, one
            // lookup per image node; folder children keep whatever URL the tree service gave.
            AddUrlToImageNodes(nodeItems);

            var jsonSerializerSettings = new JsonSerializerSettings();
            jsonSerializerSettings.Converters.Add(new StringEnumConverter());
            return Json(nodeItems, jsonSerializerSettings);
        }

        private ITreeNodeService GetTreeNodeService(string serviceType)
        {
            return ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>().GetTreeNodeService(serviceType);
        }

        private NodeItem CreateNodeItem(Content.Content node)
        {
            NodeItem nodeToReturn = new NodeItem
            {
                Guid = node.Id.ToGuidOrEmpty(),
                Id = node.Id,
                Name = node.Name,
                Icon = node.Icon,
                Url = node.Url,
                NodeType = node.NodeType
            };

            return nodeToReturn;
        }

        private void AddUrlToImageNodes(IEnumerable<NodeItem> nodeItems)
        {
                foreach (var imageNode in nodeItems.Where(x => !FolderNodeTypes.Contains(x.NodeType.ToLower())))
                {
                    imageNode.Url = ImageService.GetImage(imageNode.Id).Url;
                }
        }
    }
}
