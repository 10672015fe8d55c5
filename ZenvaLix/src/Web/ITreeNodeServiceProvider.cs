/*
 * Returns the tree node service for a given service type string.
 */
using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Tree;

namespace ZenvaLix.Web
{
    public interface ITreeNodeServiceProvider
    {
        ITreeNodeService GetTreeNodeService(String serviceType);
    }
}
