/*
 * Edits one culture's description of a product (display name, short description and rich-text long
 * description) together with that culture's product properties. The description is loaded lazily
 * for CultureCode, so the host must set CultureCode before the first access. Page_Load rebuilds
 * the rich-text editor on every request and subscribes to the view's Saved event. When the view is
 * valid after a save, View_Saved copies the form into the description, links it to the saved
 * product and saves it. It then saves each property editor's value against that same description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Catalog;
using umbraco.uicontrols;
using ZenvaLix.Umbraco.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class EditProductDescription : ViewEnabledControl<IEditProductView>, IMultiLingual, IHasTabPage
    {
        #region Fields

        private ProductDescription _productDescription;

        protected TextBox DisplayNameTextBox;
        protected TextBox ShortDescriptionTextBox;
        protected PlaceHolder LongDescriptionPlaceHolder;
        protected Repeater ProductPropertyRepeater;

        #endregion

        #region Properties

        public string CultureCode
        {
            get;
            set;
        }

        /// <summary>
        /// After the first read the value is cached in _productDescription. Changing CultureCode
        /// afterwards does not load a different description.
        /// </summary>
        public ProductDescription ProductDescription
        {
            get
            {
                if (_productDescription == null)
                    _productDescription = View.Product.GetDescription(CultureCode);

                return _productDescription;
            }
        }

        #endregion

        #region Methods

        protected void Page_Load(object sender, EventArgs e)
        {

            var control = new DataTypeControlFactory(Page);
            // The editor is added on every load, postbacks included, so it exists when View_Saved
            // looks it up by the id LongDescriptionTextBox. Its starting text is the stored long
            // description.
            LongDescriptionPlaceHolder.Controls.Add(control.CreateRichText("LongDescriptionTextBox", ProductDescription.LongDescription));
            
            View.Saved += View_Saved;
        }

        private void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            if (View.IsValid)
            {
                ProductDescription.DisplayName = DisplayNameTextBox.Text;
                ProductDescription.ShortDescription = ShortDescriptionTextBox.Text;
                var longDescription = this.FindControl("LongDescriptionTextBox") as TextBox; // The rich text editor is created dynamically, so it has to be looked up by id
                if (longDescription != null)
                    ProductDescription.LongDescription = longDescription.Text;

                // Uses e.Entity, the product passed with Saved, so the description points at the
                // product that was just saved.
                ProductDescription.Product = e.Entity;
                ProductDescription.Save();

                // Runs only after ProductDescription.Save. Each extracted editor's value is
                // attached to that same description before it is saved.
                SaveProductProperties(ProductDescription);

                         
            }
        }

        /// <summary>
        /// Pulls every ProductPropertyEditor out of the repeater's items. For each one it takes the
        /// multilingual value, sets its ProductDescription and saves it. It does nothing when the
        /// view is not valid.
        /// </summary>
        private void SaveProductProperties(ProductDescription productDescription)
        {
            if (!View.IsValid)
                return;

            var repeaterAdapter = new PropertyRepeaterAdapter();
            var properties = repeaterAdapter.ExtractControls<global::PelbeRen.UI.Umbraco.ZenvaLix.Controls.ProductPropertyEditor>(ProductPropertyRepeater);
            
            foreach (var property in properties)
            {
                var productProperty = property.GetMultilingualValue();
                productProperty.ProductDescription = productDescription;
                productProperty.Save();
            }
        }

        public override void DataBind()
        {
            base.DataBind();
            // Hides the repeater once binding is done and it has produced no items.
            ProductPropertyRepeater.Visible = ProductPropertyRepeater.Items.Count > 0;
        }

        #endregion

        #region IHasTabPage Members

        public void InitializeTabPage(TabPage tabPage)
        {
        }

        public bool ShowTab
        {
            get { return true; }
        }

        #endregion


        /// <summary>
        /// Chooses the multilingual fields according to View.Product.IsVariant. It keeps only the
        /// fields flagged RenderInEditor, ordered by SortOrder.
        /// </summary>
        protected IEnumerable<ProductDefinitionField> GetEditorFields(bool isVariant)
        {
            return View.ProductDefinition.GetMultilingualFields(View.Product.IsVariant).Where(x => x.RenderInEditor).OrderBy(x => x.SortOrder);
        }
    }
}
