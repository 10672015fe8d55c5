/*
 * Serves tree nodes for one service type by taking items from a content service and passing each
 * through a converter. RootItem converts the single root. Children fetches the children of the
 * given content type and id and converts each one. The service type is fixed when the object is
 * built; the private setter is empty, so assigning to it has no effect.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Tree;

namespace ZenvaLix.Web.Api.Services.Nodes.Impl
{
    class ContentNodeService : ITreeNodeService
    {
        private readonly string _serviceType;
        private readonly ITreeNodeContentToTreeNodeConverter _treeNodeContentToTreeNodeConverter;
        private readonly ITreeContentService _treeContentService;

        public ContentNodeService(string serviceType, ITreeNodeContentToTreeNodeConverter treeNodeContentToTreeNodeConverter, ITreeContentService treeContentService)
        {
            _serviceType = serviceType;
            _treeNodeContentToTreeNodeConverter = treeNodeContentToTreeNodeConverter;
            _treeContentService = treeContentService;
        }

        /// <summary>
        /// The provider matches this value without regard to case when it picks a service.
        /// </summary>
        public string ServiceType
        {
            get { return _serviceType; }
            private set { }
        }

        public NodeItem RootItem()
        {
            return _treeNodeContentToTreeNodeConverter.Convert(_treeContentService.GetRoot());
        }

        /// <summary>
        /// Returns a new list with one converted node per child, in the order the content service
        /// gives them.
        /// </summary>
        public IList<NodeItem> Children(string contentType, string contentId)
        {
            return
                _treeContentService.GetChildren(contentType, contentId)
                    .Select(x => _treeNodeContentToTreeNodeConverter.Convert(x))
                    .ToList();
        }
    }
}
