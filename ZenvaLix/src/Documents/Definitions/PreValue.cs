namespace ZenvaLix.Documents.Definitions
{
    /// <summary>
    /// Definition of a data type's prevalue
    /// </summary>
    public class PreValue
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PreValue()
        {
            // Name and Value stay null until they are set.
            Properties = new PropertyList();
        }

        /// <summary>
        /// Name of the prevalue
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Value of the prevalue
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Used for specifying properties on the pre values.
        /// </summary>
        public PropertyList Properties { get; set; }
    }
}
