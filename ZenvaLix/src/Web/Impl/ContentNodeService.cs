/*
 * Serves tree nodes for one named service type. It reads content nodes from the tree content
 * service and maps each one to a NodeItem through the injected converter. The tree node service
 * provider chooses among instances by ServiceType.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Web.Models;
using ZenvaLix.Tree;

namespace ZenvaLix.Web.Impl
{
    public class ContentNodeService : ITreeNodeService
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

        public string ServiceType
        {
            get { return _serviceType; }
            // The setter is empty, so ServiceType always returns the value given to the
            // constructor.
            private set { }
        }

        public NodeItem RootItem()
        {
            return _treeNodeContentToTreeNodeConverter.Convert(
                _treeContentService.GetRoot());
        }

        /// <summary>
        /// The result is built as a new list, so the converter runs once for each child on every
        /// call.
        /// </summary>
        public IList<NodeItem> Children(string contentType, string contentId)
        {
            return _treeContentService.GetChildren(contentType, contentId)
                .Select(x => _treeNodeContentToTreeNodeConverter.Convert(x))
                .ToList();
        }
    }
}
