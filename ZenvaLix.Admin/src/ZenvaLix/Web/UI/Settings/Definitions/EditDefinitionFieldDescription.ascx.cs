/*
 * Edits one culture's display name and description for a definition field, the culture being given
 * by CultureCode. On save it finds that culture's description on the field, or creates an empty
 * one and adds it first, then stores the sanitized text. DescriptionProperty wraps the field's
 * display name for that culture in a rich text property.
 */
using System;
using System.Linq;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class EditDefinitionFieldDescription : ViewEnabledControl<IEditDefinitionFieldView>, IMultiLingual
    {
        public Property DescriptionProperty
        {
            // Looks up the data type named "RichText"; SingleOrDefault yields null when none
            // exists and throws when several do.
            get { return new Property(new GenericDefinitionField(DataType.SingleOrDefault(a => a.TypeName == "RichText"), "", "Description"), View.DefinitionField.GetDisplayName(CultureCode)); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;

            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        private void View_Saving(object sender, EntityCommandEventArgs<DefinitionField> e)
        {
            // SingleOrDefault throws if the field already holds two descriptions with the same
            // culture code.
            var description = e.Entity.DefinitionFieldDescriptions.SingleOrDefault(x => x.CultureCode == CultureCode);

            if (description == null)
            {
                // A missing culture gets a new entry with empty text; it is filled from the text
                // boxes just below.
                description = new DefinitionFieldDescription {DisplayName = "", Description = "", CultureCode = CultureCode};
                e.Entity.AddDescription(description);
            }

            description.DisplayName = TextSanitizer.SanitizeInput(DisplayNameTextBox.Text);
            description.Description = TextSanitizer.SanitizeInput(DescriptionTextBox.Text);
        }

        public string CultureCode { get; set; }

        protected string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
