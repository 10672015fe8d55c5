namespace ZenvaLix.EntitiesV2.Definitions
{
    /// <summary>
    /// Generic property that can hold any kind of value. Please look at the DefinitionField.DataTypeName to figure out what object the property returns.
    /// </summary>
    public class GenericProperty : IProperty
    {
        /// <summary>
        /// Holds the definition field that matches the current property.
        /// Storing this as a copy locally instead of using the Id/RepoKey to quickly fetch it from a repository increases performance and reduces database calls.
        /// </summary>
        private IDefinitionField DefinitionField { get; set; }
        private object _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericProperty"/> class.
        /// </summary>
        /// <param name="definitionField">The definition field.</param>
        public GenericProperty(IDefinitionField definitionField)
        {
            this.DefinitionField = definitionField;
        }

        /// <summary>
        /// Resolves and returns the attached/linked DefinitionField entity.
        /// </summary>
        /// <returns></returns>
        public IDefinitionField GetDefinitionField()
        {
            return this.DefinitionField;
        }

        public object GetValue()
        {
            return _value;
        }

        public void SetValue(object value)
        {
            _value = value;
        }

        /// <summary>
        /// Has a private setter and no assignment here, so it stays null for instances built
        /// through this constructor.
        /// </summary>
        public string CultureCode { get; private set; }
    }
}
