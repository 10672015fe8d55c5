/*
 * Edits a product relation type's name and description. On load it subscribes to the view's Saving
 * event. When that event fires and the page is valid, it copies both text boxes onto the entity
 * being saved. A server validator rejects a name that another relation type already uses.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Web.UI.Umbraco.ZenvaLix.Controls;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Settings.Catalog
{
    public class EditProductRelationTypeBaseProperties : ViewEnabledControl<IEditProductRelationTypeView>
    {
        protected ValidationSummaryDisplay ValidationSummary1;
        protected Localize Localize1;
        protected TextBox NameTextBox;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected CustomValidator CustomValidator1;
        protected Localize Localize2;
        protected TextBox DescriptionTextBox;
        protected Localize Localize3;
        protected Label Label1;
        protected Localize Localize4;

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += new EventHandler<EntityCommandEventArgs<ProductRelationType>>(View_Saving);
        }

        void View_Saving(object sender, EntityCommandEventArgs<ProductRelationType> e)
        {
            // When validation has failed, the entity is left with its previous values.
            if (Page.IsValid)
            {
                e.Entity.Name = NameTextBox.Text;
                e.Entity.Description = DescriptionTextBox.Text;
            }
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Valid only when no relation type with a different ProductRelationTypeId has exactly
            // this name. string.Equals is ordinal and case-sensitive, and the type's own current
            // name is allowed.
            args.IsValid = !ProductRelationType.Exists(pg => pg.Name.Equals(NameTextBox.Text) && pg.ProductRelationTypeId != View.ProductRelationTypeId);
        }
    }
}
