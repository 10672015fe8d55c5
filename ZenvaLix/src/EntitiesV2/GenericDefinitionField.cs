/*
 * An in-memory definition field built from a data type, a display name and a name, with no stored
 * identity: Id is always -1 and Guid is Guid.Empty. Descriptions come back empty, and the display
 * name is the same for every culture.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.EntitiesV2
{
    public class GenericDefinitionField:IDefinitionField
    {
        private readonly string _displayName;
        private readonly string _name;

        public GenericDefinitionField(DataType dataType, string displayName, string name)
        {
            _displayName = displayName;
            _name = name;
            DataType = dataType;
            // A new field renders in the editor and is not multilingual unless these are changed
            // afterwards.
            RenderInEditor = true;
            Multilingual = false;
        }

        public string GetDescription()
        {
            return "";
        }

        public ICollection<IProperty> GetMetaData()
        {
            throw new System.NotImplementedException();
        }

        public string GetDescription(string cultureCode)
        {
            return "";
        }

        public string Name
        {
            get { return _name; }
            set { throw new System.NotImplementedException(); }
        }

        public Guid Guid
        {
            get
            {
                return Guid.Empty;
            }
        }

        public int SortOrder { get; set; }

        public bool RenderInEditor { get; set; }

        public bool Multilingual { get; set; }
        public string GetDisplayName()
        {
            return _displayName;
        }

        public void SetMetaData(ICollection<IProperty> list)
        {
            throw new System.NotImplementedException();
        }

        public string GetDisplayName(string cultureCode)
        {
            // The culture code is ignored; every culture gets the display name given to the
            // constructor.
            return GetDisplayName();
        }

        public DataType DataType { get; set; }
        public int Id { get { return -1; } }
    }
}
