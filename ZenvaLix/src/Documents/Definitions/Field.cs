namespace ZenvaLix.Documents.Definitions
{
    /// <summary>
    /// Defines a field with a datatype containing data
    /// </summary>
    public class Field
    {
        /// <summary>
        /// Name of the field
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Id of the datatype this field will contain
        /// </summary>
        public string DataTypeId { get; set; }
        /// <summary>
        /// Sort order
        /// </summary>
        public int SortOrder { get; set; }
        /// <summary>
        /// This is being used by StarterKit to tell StarterKit whether to render it on the UI.
        /// </summary>
        public bool RenderInEditor { get; set; }
        /// <summary>
        /// Suppor for multi language
        /// </summary>
        public bool Multilingual { get; set; }

        /// <summary>
        /// Used for specifying properties on the fields.
        /// </summary>
        public PropertyList Properties { get; set; }
    }
}
