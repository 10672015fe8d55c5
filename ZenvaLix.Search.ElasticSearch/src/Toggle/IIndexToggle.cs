using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.ElasticSearch.Toggle
{
    /// <summary>
    /// Which side of the indexes is read and which is written (see IndexToggle).
    /// </summary>
    public interface IIndexToggle
    {
        SidePair GetActiveSide();
    }
}
