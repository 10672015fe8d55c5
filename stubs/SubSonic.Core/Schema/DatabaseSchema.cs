// Stand-in for the schema part of SubSonic 3's provider: the tables registered for one database.
using System.Collections.Generic;

namespace SubSonic.Schema
{
    public class DatabaseSchema
    {
        public DatabaseSchema()
        {
            Tables = new List<ITable>();
        }

        public List<ITable> Tables { get; private set; }
    }
}
