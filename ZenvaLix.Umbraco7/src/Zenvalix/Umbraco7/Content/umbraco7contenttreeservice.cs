/*
 * Feeds a content tree with Umbraco documents. GetRoot builds an auto-loading root node at the
 * current user's content start node. GetChildren lists either the top-level documents or the
 * children of a given id, ordered by sort order. Each listed node is labelled with its content
 * type name and carries its child count.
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

namespace ZenvaLix.Umbraco7.Content
{
    public class Umbraco7ContentTreeService : ITreeContentService
    {
        private readonly IUserService _userService;

        public Umbraco7ContentTreeService(IUserService userService)
        {
            _userService = userService;
        }
        public ITreeNodeContent GetRoot()
        {
            // The current user is looked up again through Umbraco's legacy User class by user name
            // to read its start node id.
            var startNodeId = (new umbraco.BusinessLogic.User(_userService.GetCurrentUser().UserName)).StartNodeId;
            
            ITreeNodeContent root = new ZenvaLix.Tree.Impl.TreeNodeContent("root", startNodeId)
            {
                AutoLoad = true,
                HasChildren = true
            };

            return root;
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            var contentService = ApplicationContext.Current.Services.ContentService;
            var children = new List<ITreeNodeContent>();

            // The root type together with id -1 selects top-level documents. Any other pair treats
            // id as a parent node id, which must parse as an int.
            if (nodeType == "root" && id == "-1")
            {
                // Counting children costs one extra GetChildren call per listed node.
                contentService.GetRootContent().OrderBy(x => x.SortOrder).ForEach(x => children.Add(new TreeNodeContent(x.ContentType.Name, x.Id) 
                {
                    ChildrenCount = contentService.GetChildren(Convert.ToInt32(x.Id)).Count()
                }));
                
            }
            else
            {
                contentService.GetChildren(Convert.ToInt32(id)).OrderBy(x => x.SortOrder).ForEach(x => children.Add(new TreeNodeContent(x.ContentType.Name, x.Id)
                {
                    ChildrenCount = contentService.GetChildren(Convert.ToInt32(x.Id)).Count()
                }));
            }
            return children;
        }
    }
}
