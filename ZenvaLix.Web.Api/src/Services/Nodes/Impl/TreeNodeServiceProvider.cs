/*
 * Picks one of the injected tree node services by its service type, compared ignoring case under
 * the current culture. First throws when no service matches, and returns the earliest one when
 * several match.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Web.Api.Services.Nodes.Impl
{
    internal class TreeNodeServiceProvider : ITreeNodeServiceProvider
    {
        private readonly IList<ITreeNodeService> _treeNodeServices;

        public TreeNodeServiceProvider(IList<ITreeNodeService> treeNodeServices)
        {
            _treeNodeServices = treeNodeServices;
        }
        
        public ITreeNodeService GetTreeNodeService(string serviceType)
        {
            return _treeNodeServices.First(x => string.Equals(x.ServiceType,serviceType,System.StringComparison.CurrentCultureIgnoreCase));
        }
    }
}
