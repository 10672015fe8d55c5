using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Sitecore.Controls.Factories
{
    /// <summary>
    /// ContentPickerControlFactory
    /// </summary>
    public class ContentPickerControlFactory : AbstractSitecoreControlFactory, IControlFactory, IEnumerable<DataTypeDefinition>
    {
        /// <summary>
        /// One definition per factory instance; Supports and the enumerator both compare against or
        /// return this same object.
        /// </summary>
        private ContentDataTypeDefinition Definition = new ContentDataTypeDefinition();

        /// <summary>
        /// Supportses the specified data type.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns>
        ///   <c>true</c> if [is supports] [the specified data type]; otherwise, <c>false</c>.
        /// </returns>
        public bool Supports(DataType dataType)
        {
            // Matches by definition name only, so any data type whose DefinitionName equals this
            // definition's name is claimed. A null dataType throws.
            return dataType.DefinitionName == Definition.Name;
        }

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>Control</returns>
        public Control GetControl(IProperty property)
        {
            // Routes through the base factory with the fixed label "Content Picker"; the base
            // returns an empty Control unless overridden.
            return GetControl(property, "Content Picker");
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<DataTypeDefinition> GetEnumerator()
        {
            // Exactly one definition is listed, the same instance Supports compares against.
            yield return Definition;
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
