/*
 * Maps tree node content from the Tree layer into the web NodeItem model.
 */
using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Tree;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web
{
    public interface ITreeNodeContentToTreeNodeConverter
    {
        NodeItem Convert(ITreeNodeContent node);
    }
}
