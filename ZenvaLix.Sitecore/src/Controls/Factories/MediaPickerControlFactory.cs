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
    /// MediaPickerControlFactory
    /// </summary>
    public class MediaPickerControlFactory : AbstractSitecoreControlFactory, IControlFactory, IEnumerable<DataTypeDefinition>
    {
        /// <summary>
        /// Held as the base DataTypeDefinition type; the single definition returned by the
        /// enumerator.
        /// </summary>
        private DataTypeDefinition Definition = new MediaDataTypeDefinition();

        /// <summary>
        /// Supportses the specified data type.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns>
        ///   <c>true</c> if [is supports] [the specified data type]; otherwise, <c>false</c>.
        /// </returns>
        public bool Supports(DataType dataType)
        {
            // Matches by definition name only, like the content picker's factory.
            return dataType.DefinitionName == Definition.Name;
        }

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>Control</returns>
        public Control GetControl(IProperty property)
        {
            // Passes the fixed label "Media Picker" to the base factory, which returns an empty
            // Control unless overridden.
            return GetControl(property, "Media Picker");
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<DataTypeDefinition> GetEnumerator()
        {
            // Yields exactly one definition, the instance held by this factory.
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
