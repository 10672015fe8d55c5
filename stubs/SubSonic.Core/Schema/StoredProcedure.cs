// Stand-in for SubSonic 3's SubSonic.Schema.StoredProcedure: a stored procedure of the database, called by
// name through the provider.
using SubSonic.DataProviders;

namespace SubSonic.Schema
{
    public class StoredProcedure
    {
        public StoredProcedure(string spName, IDataProvider provider)
        {
            Name = spName;
            Provider = provider;
        }

        public string Name { get; private set; }
        public IDataProvider Provider { get; private set; }
    }
}
