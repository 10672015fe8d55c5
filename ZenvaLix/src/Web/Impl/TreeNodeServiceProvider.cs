/*
 * Picks the registered tree node service whose ServiceType matches the requested name, ignoring
 * case under the current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Web.Impl
{
    public class TreeNodeServiceProvider : ITreeNodeServiceProvider
    {
        private readonly IList<ITreeNodeService> _treeNodeServices;

        public TreeNodeServiceProvider(IList<ITreeNodeService> treeNodeServices)
        {
            _treeNodeServices = treeNodeServices;
        }

        public ITreeNodeService GetTreeNodeService(string serviceType)
        {
            // First throws InvalidOperationException when no service matches. When several match,
            // the earliest in the list wins.
            return _treeNodeServices.First(x => string.Equals(x.ServiceType, serviceType, StringComparison.CurrentCultureIgnoreCase));
        }
    }
}
