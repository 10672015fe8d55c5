using Sitecore.Data.DataProviders;

namespace ZenvaLix.Sitecore.SitecoreDataProvider
{
    /// <summary>
    /// A ZenvaLix data provider that any database may list (master, web): RavenDataProvider, which reads the catalog's
    /// items back from the RavenDB store. The catalog itself is read from ZenvaLix by DataProviderMasterDatabase.
    /// </summary>
    public abstract class DataProviderAllDatabases : DataProvider
    {
    }
}
