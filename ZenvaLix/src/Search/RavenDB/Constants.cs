/*
 * Holds index-name formats whose {0} placeholder must be filled in before use.
 */
namespace ZenvaLix.Search.RavenDB
{
    public static class Constants
    {
        public static string ByPropertyRecurseIndexName = "Products/ByPropertyRecurse/{0}";
        public static string ByFacetsRecurseIndexName = "Products/ByFacetsRecurse/{0}";
    } 
}
