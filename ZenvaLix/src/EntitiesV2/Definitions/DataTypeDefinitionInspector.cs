namespace ZenvaLix.EntitiesV2.Definitions
{
    /// <summary>
    ///  This implementation expects the DataType to be a w3c standard XML DataType. Specified here: http://www.w3.org/2001/05/xmlschema-translation/implementation-guide.html
    /// </summary>
    public class DataTypeDefinitionInspector : IDataTypeDefinitionInspector
    {
        /// <summary>
        /// An explicit DefinitionName wins; otherwise the "Editor" property value is used, and
        /// empty is returned when neither exists.
        /// </summary>
        public string GetDataTypeDefintion(DataType dataType)
        {
            if (!string.IsNullOrEmpty(dataType.DefinitionName))
            {
                return dataType.DefinitionName;
            }

            var editorProperty = dataType.GetProperty("Editor");
            if (editorProperty == null)
            {
                return string.Empty;
            }

            if (editorProperty.GetValue() == null)
            {
                return string.Empty;
            }

            return editorProperty.GetValue().ToString();
        }
    }
}
