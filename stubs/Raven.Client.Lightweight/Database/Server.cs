// Stands in for RavenDB's Raven.Database.Server and Raven.Database.Config parts that the code sets
// up an embedded store with. The in-process store serves no HTTP, so these only carry the settings.
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;

namespace Raven.Database.Server
{
    public enum AnonymousUserAccessMode
    {
        None,
        Get,
        All
    }

    public static class NonAdminHttp
    {
        /// <summary>
        /// Checks that this process can listen on the port; throws HttpListenerException when it
        /// cannot (e.g. the port is taken).
        /// </summary>
        public static void EnsureCanListenToWhenInNonAdminContext(int port, bool useSsl)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                throw new HttpListenerException(e.ErrorCode, "Cannot listen on port " + port + ": " + e.Message);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}

namespace Raven.Database.Config
{
    using Raven.Database.Server;

    /// <summary>
    /// Settings of an embedded store.
    /// </summary>
    public class RavenConfiguration
    {
        public RavenConfiguration()
        {
            Settings = new NameValueCollection();
        }

        public NameValueCollection Settings { get; private set; }

        public AnonymousUserAccessMode AnonymousUserAccessMode { get; set; }

        public int Port { get; set; }
    }
}
