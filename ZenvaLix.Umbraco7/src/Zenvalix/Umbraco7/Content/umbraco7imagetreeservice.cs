/*
 * Feeds the image picker tree with Umbraco media. GetRoot roots the tree at the current user's
 * media start node. GetChildren lists top-level media or the children of a given id through the
 * entity service. Each entity becomes a tree node whose child flag, icon, child count and type
 * alias are read from its AdditionalData dictionary, with missing keys falling back to defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Content;
using ZenvaLix.Security;
using ZenvaLix.Tree;
using ZenvaLix.Tree.Impl;
using umbraco.BusinessLogic;
using Umbraco.Core;
using Umbraco.Core.Models;
using Umbraco.Core.Models.EntityBase;

namespace ZenvaLix.Umbraco7.Content
{
    public class Umbraco7ImageTreeService : ITreeContentService
    {
        private readonly IUserService _userService;

        public Umbraco7ImageTreeService(IUserService userService)
        {
            _userService = userService;
        }
        public ITreeNodeContent GetRoot()
        {
            // Unlike the content tree, the root reads StartMediaId and leaves HasChildren unset.
            var startNodeId = (new umbraco.BusinessLogic.User(_userService.GetCurrentUser().UserName)).StartMediaId;
            
            ITreeNodeContent root = new ZenvaLix.Tree.Impl.TreeNodeContent("root", startNodeId)
            {
                AutoLoad = true
            };

            return root;
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            // Despite the variable's name, this holds the entity service, and every query below is
            // restricted to the Media object type.
            var mediaService = ApplicationContext.Current.Services.EntityService;
            var children = new List<ITreeNodeContent>();

            if (nodeType == "root" && id == "-1")
            {
                var rootMediaNodes = mediaService.GetRootEntities(UmbracoObjectTypes.Media);

                children.AddRange(rootMediaNodes.Select(ConvertToTreeNodeContent));
            }
            else
            {
                var mediaNodes = mediaService.GetChildren(Convert.ToInt32(id), UmbracoObjectTypes.Media);

                children.AddRange(mediaNodes.Select(ConvertToTreeNodeContent));
            }
            return children;
        }

        private ITreeNodeContent ConvertToTreeNodeContent(IUmbracoEntity arg)
        {
            ITreeNodeContent node = new TreeNodeContent(GetNodeType(arg), arg.Id)
            {
                HasChildren = TryParseAdditionalData<bool>(arg.AdditionalData, "HasChildren"),
                Icon = TryParseAdditionalData<string>(arg.AdditionalData, "ContentTypeIcon"),
                Name = arg.Name,
                ChildrenCount = TryParseAdditionalData<int>(arg.AdditionalData, "Children"),
                
            };

            return node;
        }

        /// <summary>
        /// Returns the stored value cast to T when the key exists, or default(T) otherwise: false,
        /// null or 0. A stored value of another type makes the cast throw. A null stored under a
        /// bool or int key also throws.
        /// </summary>
        private T TryParseAdditionalData<T>(IDictionary<string, object> additionalData, string key)
        {
            if (additionalData.ContainsKey(key))
            {
                return (T)additionalData[key];
            }

            return default(T);
        }

        private string GetNodeType(IUmbracoEntity arg)
        {
            // A missing alias comes back null and so falls through to the file type.
            var alias = TryParseAdditionalData<string>(arg.AdditionalData, "ContentTypeAlias");

            if (alias == Constants.ImagePicker.Folder || alias == Constants.ImagePicker.Image)
                return alias;

            return Constants.ImagePicker.File;
        }
    }
}
