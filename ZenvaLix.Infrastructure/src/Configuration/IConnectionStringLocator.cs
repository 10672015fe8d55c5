/*
 * Contract for locating a connection string, returned as a string.
 */
namespace ZenvaLix.Infrastructure.Configuration
{
    public interface IConnectionStringLocator
    {
        string LocateConnectionString();
    }
}
