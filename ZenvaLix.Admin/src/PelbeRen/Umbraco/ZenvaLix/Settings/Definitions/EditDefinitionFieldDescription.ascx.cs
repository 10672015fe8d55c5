/*
 * Edits one culture's display name and description of a definition field, with CultureCode
 * choosing which culture's description record is used. When the view raises Saving, that record is
 * filled from the text box and the property editor and saved at once.
 */
using System;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;

// ReSharper disable CheckNamespace
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    using System.Linq.Expressions;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.EntitiesV2.Definitions;
    
    public partial class EditDefinitionFieldDescription : ViewEnabledControl<IEditDefinitionFieldView>, IMultiLingual
    {
        public Property DescriptionProperty { 
            get {
                // Built afresh on each read from the stored description for CultureCode, so
                // CultureCode must be set before this property is read.
                return new Property(
                            new GenericDefinitionField(DataType.SingleOrDefault(d => d.TypeName == "RichText")){Name = "Description"}, //Description property editor is always RichText
                        View.DefinitionField.GetDescription(CultureCode).Description);
            } 
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
        }

        void View_Saving(object sender, EntityCommandEventArgs<DefinitionField> e)
        {
            var description = e.Entity.GetDescription(CultureCode);
            description.DisplayName = DisplayNameTextBox.Text;
            description.Description = DescriptionPropertyEditor.GetValue().ToString();
            description.Save();
        }

        public string CultureCode { get; set; }
    }
}
