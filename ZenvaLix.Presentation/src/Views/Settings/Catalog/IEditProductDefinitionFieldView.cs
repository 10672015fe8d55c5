/*
 * Contract for the field-editing view. It supplies the ids, name and IsNew flag the presenter
 * reads and takes the field and data type list the presenter assigns.
 */
using System.Collections.Generic;
using ZenvaLix.Entities;

namespace ZenvaLix.Presentation.Views.Settings.Catalog
{
    public interface IEditProductDefinitionFieldView : ISaveableView<ProductDefinitionField>, IView
    {
        int ProductDefinitionId { get; }
        int ProductDefinitionFieldId { get; }
        string ProductDefinitionFieldName { get; }
        bool IsNew { get; }
        IList<DataType> DataTypes { get; set; }
        ProductDefinitionField ProductDefinitionField { get; set; }

    }
}
