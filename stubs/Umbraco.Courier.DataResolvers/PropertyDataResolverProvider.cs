// Stand-in for Umbraco Courier's PropertyDataResolverProvider (Umbraco.Courier.DataResolvers; the host's, not rebuilt):
// a resolver for the values of one property editor, named by its alias.
using Umbraco.Courier.Core;

namespace Umbraco.Courier.DataResolvers
{
    public abstract class PropertyDataResolverProvider : ItemDataResolverProvider
    {
        public abstract string EditorAlias { get; }
    }
}
