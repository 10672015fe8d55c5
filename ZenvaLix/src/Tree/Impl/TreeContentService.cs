/*
 * Produces nodes for a navigation tree: GetRoot assembles one root node from the public properties
 * set on the service, while GetChildren gathers the children of a given node from the injected
 * providers and numbers their sort order. The root's name and option labels are looked up in the
 * "Admin" resource set for the current user's culture. The root's options also depend on a
 * permission check made on every call. GetRoot reads the properties as they stand, so they must be
 * set before it is called.
 */
namespace ZenvaLix.Tree.Impl
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Infrastructure.Globalization;
    using ZenvaLix.Security;
    using ZenvaLix.Security.Default;

    /// <summary>
    /// Builds the back-office navigation tree. The root node comes from settable properties, and
    /// child nodes come from every registered provider that supports the node type.
    /// </summary>
    internal class TreeContentService : ITreeContentService, ITreeRootProvider, ITreeChildProvider
    {
        /// <summary>
        /// The order of this list decides the order in which children from different providers
        /// appear.
        /// </summary>
        private readonly List<ITreeContentProvider> _contentProviders;
        private readonly IUserService _userService;
        private readonly ISecurityService _securityService;
        private readonly IResourceManager _resourceManager;

        public string RootNodeType { get; set; }
        public bool RootNodeHasAutoLoad { get; set; }
        public bool RootNodeHasChildren { get; set; }
        public string RootNodeName { get; set; }
        public bool ShouldTranslateRootNodeName { get; set; }
        public string RootNodeIcon { get; set; }
        public Guid RootNodeItemGuid { get; set; }
        public int RootNodeId { get; set; }
        public int RootNodeParentId { get; set; }
        /// <summary>
        /// Template options for the root. GetOptions copies them with localized names and does not
        /// return these instances; null yields no options.
        /// </summary>
        public IList<ITreeNodeOption> Options { get; set; }

        public TreeContentService(List<ITreeContentProvider> contentProviders, IUserService userService, ISecurityService securityService, IResourceManager resourceManager)
        {
            _contentProviders = contentProviders;
            _userService = userService;
            _securityService = securityService;
            _resourceManager = resourceManager;
        }

        public ITreeNodeContent GetRoot()
        {
            // Each call builds a new node, so changes to the root properties show up on the next
            // call.
            return new TreeNodeContent(nodeType: RootNodeType, id: RootNodeId, parentId: RootNodeParentId)
            {
                Icon = RootNodeIcon,
                AutoLoad = RootNodeHasAutoLoad,
                HasChildren = RootNodeHasChildren,
                Name = ShouldTranslateRootNodeName ? GetTranslatedName(RootNodeName) : RootNodeName,
                ItemGuid = RootNodeItemGuid,
                Options = GetOptions(),
            };
        }

        private IList<ITreeNodeOption> GetOptions()
        {
            List<ITreeNodeOption> options = new List<ITreeNodeOption>();
            // Root options are shown only to users allowed to create product catalog groups.
            // Otherwise the list is empty, never null.
            if (_securityService.CanCreateProductCatalogGroup() && Options != null)
            {
                foreach (ITreeNodeOption option in Options)
                {
                    options.Add(new TreeNodeOption()
                    {
                        DisplayName = GetLocalizedResourceText(option.DisplayName, _userService.GetCurrentUserCulture()),
                        OptionType = option.OptionType
                    });
                }
            }
            return options;
        }

        private string GetLocalizedResourceText(string key, CultureInfo culture)
        {
            // A missing resource text falls back to the key itself, so an untranslated name shows
            // its key.
            var text = _resourceManager.GetLocalizedText(culture: culture, resource: "Admin", key: key);

            if (text == null)
            {
                return key;
            }

            return text;
        }

        private string GetTranslatedName(string nameToBeTranslated)
        {
            var culture = _userService.GetCurrentUserCulture();
            var nameTranslated = GetLocalizedResourceText(nameToBeTranslated, culture);

            return nameTranslated ?? nameToBeTranslated;
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            // ToList runs the providers once, so the loop below numbers the same node objects that
            // are returned and does not query the providers again.
            var children =
                _contentProviders
                .Where(x => x.Supports(nodeType))
                .SelectMany(provider => provider.GetChildren(nodeType, id)).ToList();

            // Numbers the nodes 10, 20, 30 in provider order, which leaves gaps for inserting
            // nodes later.
            int index = 10;
            // Example: a first provider returning two nodes and a second returning one gives
            // SortOrder 10, 20 and 30. With no supporting provider, the empty list is returned
            // unchanged.
            foreach (var item in children)
            {
                // This overwrites any sort order the providers set on their nodes.
                item.SortOrder = index;
                index = index + 10;
            }
            return children;
        }
    }
}
