/*
 * Maps one tree content item to the NodeItem that the web API returns.
 */
using ZenvaLix.Api.Web.DataTransferObjects;
using ZenvaLix.Tree;

namespace ZenvaLix.Api.Web.Services
{
    public interface ITreeNodeContentToTreeNodeConverter
    {
        NodeItem Convert(ITreeNodeContent node);
    }
}
