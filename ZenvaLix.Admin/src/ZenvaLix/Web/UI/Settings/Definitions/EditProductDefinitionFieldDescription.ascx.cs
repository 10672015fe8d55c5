/*
 * Edits a field's display name and description for the one culture given in CultureCode. The
 * Description property finds the field's description for that culture or creates and attaches a
 * new empty one, then caches it. The view's Saving event writes the sanitized textbox values into
 * that description, but only when the page is valid.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    using Presentation;

    public partial class EditProductDefinitionFieldDescription : ViewEnabledControl<IEditProductDefinitionFieldView>, IMultiLingual
    {
        /// <summary>
        /// Cache behind Description. CultureCode must be set before the first access, because later
        /// changes to it are not picked up.
        /// </summary>
        private ProductDefinitionFieldDescription _description;
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::System.Web.UI.WebControls.TextBox DisplayNameTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;

        protected ProductDefinitionFieldDescription Description
        {
            get
            {
                // SingleOrDefault returns null when no description has this culture, which leads
                // to a new one being created, and throws if two descriptions share the culture.
                return _description ??
                       (_description =
                        View.ProductDefinitionField.ProductDefinitionFieldDescriptions.SingleOrDefault(x => x.CultureCode == CultureCode) ??
                        NewFieldDescription());
            }
        }

        private ProductDefinitionFieldDescription NewFieldDescription()
        {
            var description = new ProductDefinitionFieldDescription
            {
                CultureCode = TextSanitizer.SanitizeInput(CultureCode),
                Description = "",
                DisplayName = "",
                ProductDefinitionField = View.ProductDefinitionField
            };

            // The new description is added to the field at once, so merely reading Description for
            // a missing culture gives the field an extra empty entry.
            View.ProductDefinitionField.AddProductDefinitionFieldDescription(description);
            return description;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;

            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        public string CultureCode { get; set; }

        private void View_Saving(object sender, EntityCommandEventArgs<ProductDefinitionField> e)
        {
            // On an invalid page nothing is written, and the description keeps its previous
            // values.
            if (!Page.IsValid)
                return;

            Description.DisplayName = TextSanitizer.SanitizeInput(DisplayNameTextBox.Text);
            Description.Description = TextSanitizer.SanitizeInput(DescriptionTextBox.Text);
        }

        /// <summary>
        /// This is the output counterpart of the SanitizeInput calls applied to both texts on save.
        /// </summary>
        protected string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
