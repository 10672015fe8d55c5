/*
 * Supplies the content tree. GetRoot builds a root node at the current user's start node.
 * GetChildren lists content items from Umbraco's content service ordered by SortOrder, and each
 * child node is typed by its content type name and keyed by its id. The pair of type "root" and id
 * "-1" selects top-level content; any other pair lists the children of that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Umbraco.Core;
using Umbraco.Core.Models;
using ZenvaLix.Security;
using ZenvaLix.Tree;
using ZenvaLix.Tree.Impl;
using umbraco.BusinessLogic;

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
            var user = _userService.GetCurrentUser();
            // The start node is read through the legacy User class, looked up by the current
            // user's name.
            var startNodeId = new User(user.UserName).StartNodeId;

            // HasChildren is set to true up front so the root can be expanded without first
            // checking for children, and AutoLoad is also set to true.
            var root = new TreeNodeContent("root", startNodeId)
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

            // Both values must match. A root node whose id is a real start node id, for example
            // "1050", falls to the else branch and lists that node's children.
            if (nodeType == "root" && id == "-1")
            {
                contentService.GetRootContent()
                              .OrderBy(x => x.SortOrder)
                              .ForEach(x =>
                              {
                                  children.Add(
                                          new TreeNodeContent(x.ContentType.Name, x.Id)
                                          );
                              });
            }
            else
            {
                // The id must parse as an int, otherwise Convert.ToInt32 throws.
                contentService.GetChildren(Convert.ToInt32(id))
                              .OrderBy(x => x.SortOrder)
                              .ForEach(x =>
                              {
                                  children.Add(
                                          new TreeNodeContent(x.ContentType.Name, x.Id)
                                    );
                              });
            }

            return children;
        }
    }
}
