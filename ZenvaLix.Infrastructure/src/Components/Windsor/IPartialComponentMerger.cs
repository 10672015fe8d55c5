/*
 * Contract for merging a partial component XML element into a full one.
 */
using System.Xml;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
    public interface IPartialComponentMerger
    {
        void Merge(XmlElement partialComponent, XmlElement fullComponent);
    }
}
