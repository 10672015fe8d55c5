namespace ZenvaLix.EntitiesV2.Definitions
{
    /// <summary>
    /// A property is a single value for an add on to a definition.
    /// </summary>
    public interface IProperty
    {
        /// <summary>
        /// Gets the definition field this property value is a value of.
        /// </summary>
        /// <returns></returns>
        IDefinitionField GetDefinitionField();

        /// <summary>
        /// Gets the value of the property.
        /// </summary>
        /// <returns></returns>
        object GetValue();

        /// <summary>
        /// Sets the value of the property.
        /// </summary>
        /// <param name="value">The value.</param>
        void SetValue(object value);
        /// <summary>
        /// The culture of this value; it matters for multilingual definition fields.
        /// </summary>
        string CultureCode { get; }
    }
}
