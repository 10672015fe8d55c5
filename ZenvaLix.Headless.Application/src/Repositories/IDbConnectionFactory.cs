/*
 * Supplies ADO.NET IDbConnection objects synchronously or asynchronously. The async token defaults
 * to CancellationToken.None.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface IDbConnectionFactory
    {
        IDbConnection GetConnection();

        Task<IDbConnection> GetConnectionAsync(CancellationToken token = default);
    }
}
