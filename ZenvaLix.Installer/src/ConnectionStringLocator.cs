/*
 * Subclasses supply a raw connection string through DoLocate; Locate then rewrites it, dropping
 * any datalayer key and forcing transaction binding to Explicit Unbind.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace ZenvaLix.Installer
{
    public abstract class ConnectionStringLocator
    {
        protected abstract string DoLocate();

        public string Locate()
        {
            string rawConnection = DoLocate();

            return normalize(rawConnection);
        }

        private string normalize(string connectionString)
        {
            DbConnectionStringBuilder cb = new DbConnectionStringBuilder { ConnectionString = connectionString };

            cb.Remove("datalayer");

            // Add replaces an existing transaction binding value instead of duplicating the key.
            cb.Add("transaction binding", "Explicit Unbind");

            return cb.ConnectionString;
        }
    }

}
