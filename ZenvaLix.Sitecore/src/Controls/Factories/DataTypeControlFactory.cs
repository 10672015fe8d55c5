using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Sitecore.Controls.Factories
{
    /// <summary>
    /// DataTypeControlFactory
    /// </summary>
    public class DataTypeControlFactory : IControlFactory, IEnumerable<DataTypeDefinition>
    {
        /// <summary>
        /// Supportses the specified data type.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns>
        ///   <c>true</c> if [is supports] [the specified data type]; otherwise, <c>false</c>.
        /// </returns>
        public bool Supports(DataType dataType)
        {
            // Claims no data type, so GetControl here is reached only when called directly.
            return false;
        }

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>Control</returns>
        public Control GetControl(IProperty property)
        {
            // Hands back an empty Control with no children; the property is not read.
            return new Control();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<DataTypeDefinition> GetEnumerator()
        {
            // A fresh empty list each call, so enumerating this factory yields no definitions.
            var dataTypeDefinitions = new List<DataTypeDefinition>();
            return dataTypeDefinitions.GetEnumerator();
        }

        /// <summary>
        /// Gets the incompatible data types. To be used by inherited classes.
        /// </summary>
        /// <returns></returns>
        protected virtual string[] GetIncompatibleDataTypes()
        {
            // Lists data type names a subclass may exclude; matching is up to the caller. The
            // names are case-mixed, so a caller comparing exactly must keep this casing.
            return new string[]
                       {
                           "imagecropper", "tags", "folderbrowser", "uploadField", "tinymce", "dateField",
                       };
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
