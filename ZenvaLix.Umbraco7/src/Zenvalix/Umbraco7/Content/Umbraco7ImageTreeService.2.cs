/*
 * Supplies the media tree. GetRoot roots it at the current user's start media id. GetChildren
 * fetches media entities through Umbraco's entity service, either at top level or beneath a given
 * id, and maps each one to an "Image" tree node. Name, icon and child flag come from the entity,
 * with the icon and child flag read from its AdditionalData dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Umbraco.Core;
using Umbraco.Core.Models;
using Umbraco.Core.Models.EntityBase;
using ZenvaLix.Security;
using ZenvaLix.Tree;
using ZenvaLix.Tree.Impl;
using umbraco.BusinessLogic;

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
            var user = _userService.GetCurrentUser();
            var startNodeId = new User(user.UserName).StartMediaId;

            // Unlike the content tree root, HasChildren is not set here, so it keeps the node's
            // default value.
            var root = new TreeNodeContent("root", startNodeId)
                               {
                                   AutoLoad = true,
                               };

            return root;
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            var entityService = ApplicationContext.Current.Services.EntityService;
           
            var children = new List<ITreeNodeContent>();
           
            // Only the root/"-1" pair lists top-level media; every other pair treats id as a
            // parent media id.
            if (nodeType == "root" && id == "-1")
            {
                var entities = entityService.GetRootEntities(UmbracoObjectTypes.Media);
                // The order returned by the entity service is kept; nothing here sorts by
                // SortOrder.
                children.AddRange(entities.Select(ConvertToTreeNodeContent));
            }
            else
            {
                // Convert.ToInt32 throws if id is not numeric text.
                var entities = entityService.GetChildren(Convert.ToInt32(id), UmbracoObjectTypes.Media);
                children.AddRange(entities.Select(ConvertToTreeNodeContent));
            }

            return children;
        }

        private ITreeNodeContent ConvertToTreeNodeContent(IUmbracoEntity arg)
        {
            // Every media entity gets the node type "Image", whatever its actual media type.
            return new TreeNodeContent("Image", arg.Id)
                {
                    HasChildren = TryParseAdditionalData<bool>(arg.AdditionalData, "HasChildren"),
                    Icon = TryParseAdditionalData<string>(arg.AdditionalData, "ContentTypeIcon"),
                    Name = arg.Name
                };
        }

        /// <summary>
        /// A missing key gives default(T), which is false for bool and null for string. A present
        /// value of a different type makes the cast throw instead of falling back.
        /// </summary>
        private T TryParseAdditionalData<T>(IDictionary<string, object> additionalData, string key)
        {
            if (additionalData.ContainsKey(key))
            {
                return (T)additionalData[key];
            }
            return default(T);
        }
    }
}
