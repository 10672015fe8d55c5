/*
 * Fills the base fields of a product from the form when the view saves: SKU, internal name, and
 * the display and ordering flags. After the save, it stores each custom property editor's value
 * against the saved product. Both steps hook the view's Saving and Saved events in Page_Load and
 * run only while the view is valid. A server validator keeps the SKU unique among products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Umbraco.Controls;

using PelbeRen.UI.Umbraco.ZenvaLix.Controls;
using umbraco;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class EditProductBaseProperties : ViewEnabledControl<IEditProductView>
    {
        protected ValidationSummaryDisplay ValidationSummary1;
        protected TextBox SkuTextBox;
        protected CustomValidator UniqueSkuValildator;
        protected TextBox InternalNameTextBox;
        protected Label ProductDefinitionLabel;
        protected Label CreateDateLabel;
        protected Label LastModifiedLabel;
        protected Label LastModifiedByLabel;
        protected CheckBox DisplayOnWebSiteCheckBox;
        protected CheckBox AllowOrderingCheckBox;
        protected Repeater ProductPropertyRepeater;

        protected string Name { get { return QueryString.Common.Name; } }

        protected bool HasCustomProperties
        {
            get
            {
                // The field query runs at most once per control instance, and its result is cached
                // in _hasCustomProperties.
                if (!_hasCustomProperties.HasValue)
                {
                    _hasCustomProperties = GetEditorBaseFields().Count() > 0;
                }
                return _hasCustomProperties.Value;
            }
        }
        private bool? _hasCustomProperties;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A new product's internal name starts from the Name query value, only on the first
            // request, so posted edits are kept.
            if (!Page.IsPostBack && View.IsNew)
                InternalNameTextBox.Text = this.Name;

            // Handlers are attached on every request because the control and its event
            // subscriptions are rebuilt on each postback.
            View.Saving += View_Saving;
            View.Saved += View_Saved;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<Product> e)
        {
            if (View.IsValid)
            {
                e.Entity.Sku = SkuTextBox.Text;
                e.Entity.Name = InternalNameTextBox.Text;
                e.Entity.DisplayOnSite = DisplayOnWebSiteCheckBox.Checked;
                e.Entity.AllowOrdering = AllowOrderingCheckBox.Checked;
            }
        }

        /// <summary>
        /// Properties are saved after the product so each one can point at the saved entity.
        /// </summary>
        private void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            if (View.IsValid)
            {
                var propertyRepeaterChecker = new PropertyRepeaterAdapter();
                var controls = propertyRepeaterChecker.ExtractControls<ProductPropertyEditor>(ProductPropertyRepeater);
                foreach (ProductPropertyEditor control in controls)
                {
                    var productProperty = control.GetValue();
                    productProperty.Product = e.Entity;
                    productProperty.Save();
                }
            }
        }

        protected void UniqueSkuValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // An unchanged SKU, compared ignoring case, passes without a lookup.
            if (!string.Equals(this.View.Product.Sku, SkuTextBox.Text, StringComparison.OrdinalIgnoreCase))
            {
                bool exists = Product.Exists(p => p.Sku.Equals(SkuTextBox.Text));

                args.IsValid = !exists;
            }
            else
                args.IsValid = true;
        }

        protected IEnumerable<ProductDefinitionField> GetEditorBaseFields()
        {
            // Keeps the fields marked RenderInEditor, in ascending SortOrder.
            return View.ProductDefinition.GetBaseFields().Where(x => x.RenderInEditor).OrderBy(x => x.SortOrder);
        }

    }
}
