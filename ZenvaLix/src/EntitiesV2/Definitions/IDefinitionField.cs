using System;
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Definitions
{
    /// <summary>
    /// An individual definition field of a definition.
    /// </summary>
    public interface IDefinitionField
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets the unique guid of the definition field.
        /// </summary>
        /// <value>
        /// The unique guid.
        /// </value>
        Guid Guid { get; }

        /// <summary>
        /// Gets or sets the sort order of the definition field.
        /// </summary>
        /// <value>
        /// The sort order.
        /// </value>
        int SortOrder { get; set; }
        /// <summary>
        /// Gets or sets a value indicatin if the definition field should be render in the Zenvalix management UI. This is useful when you don't want
        /// editors to see or edit a definition field on a ProductCatalog, Category or Product.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [render in editor]; otherwise, <c>false</c>.
        /// </value>
        bool RenderInEditor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the definition field should enable and support for multilingual values.
        /// </summary>
        /// <value>
        ///   <c>true</c> if multi-lingual; otherwise, <c>false</c>.
        /// </value>
        bool Multilingual { get; set; }

        /// <summary>
        /// Gets or sets the type of the data. Allows you determine what type the value of a definition field can be. In turn this will
        /// render a special control in the Zenvalix management UI allowing for a great user experience.
        /// The available types are:
        /// <list type="bullet">
        /// <item>
        /// <term>DatePicker</term>
        /// <description>Datepicker in the Zenvalix management UI</description>
        /// </item>
        /// <item>
        /// <term>DateTimePicker</term>
        /// <description>DateTimePicker in the Zenvalix management UI</description>
        /// </item>
        /// <item>
        /// <term>MediaPicker</term>
        /// <description>Picker with an inline media manager in the Zenvalix management UI, that allows you to pick files easily</description>
        /// </item>
        /// <item>
        /// <term>RichTextEditor</term>
        /// <description>A full blown inline WYSIWYG editor.</description>
        /// </item>
        /// <item>
        /// <term>Selection</term>
        /// <description>A dropdownlist.</description>
        /// </item>
        /// <item>
        /// <term>TextBox</term>
        /// <description>Standard Textbox.</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        DataType DataType { get; set; }

        /// <summary>
        /// Gets the display name of the definition field.
        /// </summary>
        /// <returns></returns>
        string GetDisplayName();
        /// <summary>
        /// Culture-specific overload, used with Multilingual fields.
        /// </summary>
        string GetDisplayName(string cultureCode);

        /// <summary>
        /// Gets the description of the definition field.
        /// </summary>
        /// <returns></returns>
        string GetDescription();
        /// <summary>
        /// Culture-specific overload of GetDescription.
        /// </summary>
        string GetDescription(string cultureCode);

        /// <summary>
        /// Gets the meta data added to a definition FIELD.
        /// </summary>
        /// <returns></returns>
        ICollection<IProperty> GetMetaData();
        
        /// <summary>
        /// Sets the meta data.
        /// </summary>
        /// <param name="list">The list.</param>
        void SetMetaData(ICollection<IProperty> list);
    }
}
