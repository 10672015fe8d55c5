// Stand-in for SubSonic 3's SubSonic.Schema.IActiveRecord: the record-state members of a generated
// entity that the repository reads and sets.
using System.Collections.Generic;

namespace SubSonic.Schema
{
    public interface IActiveRecord
    {
        string KeyName();
        object KeyValue();
        void SetKeyValue(object value);
        void SetIsNew(bool isNew);
        void SetIsLoaded(bool isLoaded);
        List<IColumn> GetDirtyColumns();
    }
}
