// Stand-in for ServiceStack v3's enum helper in ServiceStack.Common: Feature.All.Remove(Feature.Markdown).
using ServiceStack.ServiceHost;

namespace ServiceStack.Common
{
    public static class EnumExtensions
    {
        /// <summary>The flags of features without those of remove.</summary>
        public static Feature Remove(this Feature features, Feature remove)
        {
            return features & ~remove;
        }
    }
}
