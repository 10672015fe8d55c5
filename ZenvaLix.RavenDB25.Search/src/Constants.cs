/*
 * Name templates for per-culture indexes; string.Format fills {0}, such as with a culture code.
 */
namespace ZenvaLix.RavenDB25.Search
{
    public static class Constants
    {
        public static string ByPropertyRecurseIndexName = "Products/ByPropertyRecurse/{0}";
        public static string ByFacetsRecurseIndexName = "Products/ByFacetsRecurse/{0}";
    }
}
