using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Definitions
{
    /// <summary>
    /// A dynamic entity is a special type of entity which will enable you to extend entity classes in Zenvalix to include you own properties.
    /// Implement this interface to enable extensible Definitions.
    /// 
    /// By enabling an Entity to be extensible, editors will be able to use the Zenvalix management UI to edit and attach custom metadata.
    /// </summary>
    public interface IDynamicEntity 
    {
        /// <summary>
        /// Gets the definition for the dynamic entity instance.
        /// </summary>
        /// <returns></returns>
        IDefinition GetDefinition();

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        IProperty GetProperty(string name);

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="cultureCode">The culture code.</param>
        /// <returns></returns>
        IProperty GetProperty(string name, string cultureCode);
        
        /// <summary>
        /// Gets all the properties.
        /// </summary>
        /// <returns></returns>
        ICollection<IProperty> GetProperties();

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <param name="cultureCode">The culture code.</param>
        /// <returns></returns>
        ICollection<IProperty> GetProperties(string cultureCode);
    }
}
