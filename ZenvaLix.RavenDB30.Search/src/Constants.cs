/*
 * Format strings for per-culture index names; {0} takes the culture code.
 */
namespace ZenvaLix.RavenDB30.Search
{
    public static class Constants
    {
        public static string ByPropertyRecurseIndexName = "Products/ByPropertyRecurse/{0}";
        public static string ByFacetsRecurseIndexName = "Products/ByFacetsRecurse/{0}";
    }
}
