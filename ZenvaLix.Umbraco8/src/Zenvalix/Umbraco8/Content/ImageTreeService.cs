/*
 * Supplies a media tree for a picker, limited to the current user's Umbraco media start nodes.
 * GetRoot returns a synthetic root that loads automatically. Asking for that root's children lists
 * the user's start nodes, or all top-level media when the user has none. For any other node, the
 * children are looked up by GUID key and returned only if the parent's path passes through one of
 * those start nodes. Each call resolves the current user again through both user services, so
 * UserService must be set first.
 */
using ZenvaLix.Tree;
using ZenvaLix.Tree.Impl;
using System.Collections.Generic;
using System.Linq;
using Umbraco.Core.Composing;
using Umbraco.Core.Models;
using Umbraco.Core.Services;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Umbraco8.Content
{
    public class ImageTreeService : ITreeContentService
    {
        [Mandatory]
        public ZenvaLix.Security.IUserService UserService { get; set; }
        /// <summary>
        /// Umbraco's user service, distinct from the Zenvalix UserService property, which only
        /// supplies the external id used to look the user up here.
        /// </summary>
        private readonly global::Umbraco.Core.Services.IUserService _userService = Current.Services.UserService;
        private readonly IMediaService _mediaService = Current.Services.MediaService;
        private readonly IEntityService _entityService = Current.Services.EntityService;

        public virtual ITreeNodeContent GetRoot()
        {
            // The root has node type "root" and id -1, and GetChildren recognises it by the node
            // type alone.
            return new TreeNodeContent("root", -1) { AutoLoad = true };
        }

        public virtual IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            if (nodeType == "root")
            {
                return GetUserMediaRoots();
            }
            var treeNodeContents = new List<ITreeNodeContent>();
            // Non-root ids are media keys written by Key.ToString(), so any id that is not a GUID
            // makes Guid.Parse throw a FormatException.
            var parentFolder = _mediaService.GetById(System.Guid.Parse(id));
            if (!IsWithinUserMediaRoots(parentFolder))
            {
                return treeNodeContents;
            }
            // Page 0 with size int.MaxValue fetches every child in one call, and the total count
            // is discarded.
            var children = _mediaService.GetPagedChildren(parentFolder.Id,0,int.MaxValue,out var _).ToList();
            treeNodeContents.AddRange(children.Select(ConvertToTreeNodeContent));
            return treeNodeContents;
        }

        private List<int> GetUserStartMediaIds()
        {
            var user = _userService.GetByUsername(UserService.GetCurrentUser().ExternalId);
            // Group start nodes are added to the user's own start nodes, and duplicates are kept.
            var startMediaIdsFromUserGroup = user.Groups.Where(x => x.StartMediaId != null).Select(x => x.StartMediaId.Value).ToList();
            var startIds = user.StartMediaIds.ToList();
            startIds.AddRange(startMediaIdsFromUserGroup);
            // Any -1 entries are dropped, so a user whose only start node is -1 ends up with an
            // empty list and is unrestricted.
            return startIds.Where(x => x != -1).ToList();
        }

        private bool IsWithinUserMediaRoots(IMedia media)
        {
            var ids = GetUserStartMediaIds();
            if (ids.Count == 0)
            {
                return true;
            }
            // Path is a comma-separated chain of ids, such as "-1,1050,1062", which matches start
            // id 1050. The invariant culture keeps the string comparison independent of locale.
            var pathIds = (media.Path ?? string.Empty).Split(',');
            return ids.Any(x => pathIds.Contains(x.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        private IList<ITreeNodeContent> GetUserMediaRoots()
        {
            var ids = GetUserStartMediaIds();
            IEnumerable<IMedia> roots = null;
            if (ids.Count > 0)
            {
                roots = _mediaService.GetByIds(ids);
            }
            else
            {
                roots = _mediaService.GetRootMedia();
            }
            var treeNodeContents = new List<ITreeNodeContent>();
            // Start nodes take the content type name as their node type instead of going through
            // GetNodeType. Each node also costs two more service calls.
            foreach (var root in roots.Select(x=> new TreeNodeContent(x.ContentType.Name,x.Key.ToString()){ Icon = x.ContentType.Icon , Name = x.Name, HasChildren = _mediaService.HasChildren(x.Id),ChildrenCount = _mediaService.CountChildren(x.Id)} ).ToList())
            {
                treeNodeContents.Add(root);
            }
            return treeNodeContents;
        }

        ITreeNodeContent ConvertToTreeNodeContent(IMedia arg)
        {
            return new TreeNodeContent(GetNodeType(arg), arg.Key.ToString())
            {
                HasChildren = _mediaService.HasChildren(arg.Id),
                Icon = arg.ContentType.Icon,
                Name = arg.Name,
                ChildrenCount = _mediaService.CountChildren(arg.Id)
            };
        }

        private string GetNodeType(IMedia arg)
        {
            string existingAlias = arg.ContentType.Alias;
            if (existingAlias == Constants.ImagePicker.Folder || existingAlias == Constants.ImagePicker.Image)
            {
                return existingAlias;
            }

            return Constants.ImagePicker.File;
        }
    }
}
