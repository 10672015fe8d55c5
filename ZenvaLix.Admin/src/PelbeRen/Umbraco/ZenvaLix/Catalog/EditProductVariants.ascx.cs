/*
 * Edits the variants of a product family in a bulk-edit grid, with one column per variant field
 * and a trailing blank row for adding a new variant. Page_Init adds the field columns and the
 * blank row, and Page_Load subscribes to the view's Saved event and to the grid's update and
 * delete events. When the product is saved, the grid is bulk-updated, and then the variant list is
 * rebuilt from the product with a fresh blank row and bound again. RowDataBound places a data-type
 * editor and any validators into each field cell, starting at cell index 3. The field list is
 * ordered the same way every time it is read, so columns, cells and saved values line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Infrastructure;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class EditProductVariants : ViewEnabledControl<IEditProductView>, IHasTabPage
    {
        protected BulkEditGridView VariantsGridView;
        /// <summary>
        /// Cached working list: a copy of the product's variants plus the blank row.
        /// </summary>
        private ICollection<Product> _variants;
        private IEnumerable<ProductDefinitionField> _variantProductDefinitionFields;

        /// <summary>
        /// The getter and the setter both copy into a new list, so adding the blank row never
        /// changes View.Product.Variants.
        /// </summary>
        protected ICollection<Product> Variants
        {
            get
            {
                if (_variants == null)
                    _variants = new List<Product>(View.Product.Variants);
                return _variants;
            }
            set { _variants = new List<Product>(value); }
        }

        protected IEnumerable<ProductDefinitionField> VariantProductDefinitionFields
        {
            get
            {
                if(_variantProductDefinitionFields == null)
                {
                    // Fields are joined with data types so that a field whose data type is deleted
                    // is dropped. Only variant fields that are not deleted, not multilingual and
                    // are rendered in the editor are kept.
                    _variantProductDefinitionFields = View.ProductDefinition.ProductDefinitionFields
                                             .Join(DataType.All(), field => field.DataTypeId, dataType => dataType.DataTypeId, (field, dataType) => new { field, dataType})
                                             .Where(a=>a.field.IsVariantProperty && !a.field.Deleted && !a.dataType.Deleted && !a.field.Multilingual && a.field.RenderInEditor)
                                             .Select(a=>a.field);
                }
                // The filtered sequence is cached unordered, and SortOrder is applied on each
                // read.
                return _variantProductDefinitionFields.OrderBy(x => x.SortOrder);
            }
        }


        protected void Page_Init(object sender, EventArgs e)
		{
            VariantsGridView.RowDataBound += VariantsGridView_RowDataBound;
            InitializeGridView();
		}

        private void AddEmptyVariant()
        {
            var emptyVariant = GetEmptyVariant();
            Variants.Add(emptyVariant);            
        }

        private Product GetEmptyVariant()
        {
            // Gets the parent's product definition, so the field indexer works for the blank row.
            // Its ProductId is never set here, and the update and bind handlers look it up by id
            // 0.
            return new Product { ProductDefinition = View.Product.ProductDefinition};
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saved += View_Saved;
            VariantsGridView.RowUpdating += VariantsGridView_RowUpdating;
            VariantsGridView.RowDeleting += VariantsGridView_RowDeleting;
        }

        /// <summary>
        /// BulkUpdate runs before RefreshVariants, so row updates still find the blank row in the
        /// current list by id 0.
        /// </summary>
        private void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            VariantsGridView.BulkUpdate();
            RefreshVariants();
            DataBind();
        }

        private void VariantsGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            var variantId = VariantsGridView.GetNewValue<int>(e.RowIndex, "ProductIdHiddenField");
            // Single throws unless exactly one product has this id.
            var variant = Product.Find(p => p.ProductId == variantId).Single();

            // The variant is removed from the parent's collection before it is deleted.
            View.Product.Variants.Remove(variant);
            variant.Delete();

            RefreshVariants();
            DataBind();
        }

        private void RefreshVariants()
        {
            Variants = View.Product.Variants;
            AddEmptyVariant();
        }

        private void VariantsGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            var productId = VariantsGridView.GetNewValue<int>(e.RowIndex, "ProductIdHiddenField");
            var variantSku = VariantsGridView.GetNewValue<string>(e.RowIndex, "VariantSkuTextBox");
            var name = VariantsGridView.GetNewValue<string>(e.RowIndex, "NameTextBox");

            // A row with id 0 is the blank row, and it is skipped unless both SKU and name are
            // filled in. For example, SKU "X1" with an empty name creates nothing.
            if (productId == 0 && (string.IsNullOrEmpty(variantSku) || string.IsNullOrEmpty(name)))
                return;

            var variant = Variants.FirstOrDefault(p => p.ProductId == productId);
            // For the blank row the lookup by 0 returns the empty variant, which is then attached
            // to the parent.
            if (variant.ProductId == 0) View.Product.AddVariant(variant);

            variant.VariantSku = variantSku;
            variant.Name = name;
            variant.ParentProduct = View.Product;
            // The variant takes the parent's Sku, and VariantSku is what tells variants apart.
            variant.Sku = View.Product.Sku;

            var dataTypes = new DataTypeControlFactory(Page);
            foreach(var property in VariantProductDefinitionFields)
            {
                // Each field's editor is found in the row by the field name and its value is
                // stored as a string.
                var value = dataTypes.GetValueFromControl(VariantsGridView.Rows[e.RowIndex].FindControl(property.Name));
                variant[property.Name].Value = Convert.ToString(value);
            }

            variant.Save();
        }

        private void VariantsGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            var hiddenField = e.Row.Cells[0].FindControl("ProductIdHiddenField") as HiddenField;
            if (hiddenField != null)
            {
                var productId = int.Parse(hiddenField.Value);
                // Field columns start after the first three cells. With two fields, their editors
                // go into cells 3 and 4, in the same order as the headers added in
                // InitializeGridView.
                var cellIndex = 3;
                var product = Variants.SingleOrDefault(p => p.ProductId == productId);
                foreach (var property in VariantProductDefinitionFields)
                {
                    var control = GetInitializedControlForField(property, product);
                    e.Row.Cells[cellIndex].Controls.Add(control);
                    AddValidationIfRequired(e, property, cellIndex, control);
                    cellIndex++;
                }
            }
        }

        private void AddValidationIfRequired(GridViewRowEventArgs e, ProductDefinitionField property, int cellIndex, Control controlToValidateAgainst)
        {
            // With two saved variants plus the blank row, Count is 3, so rows 0 and 1 get
            // validators and row 2 does not.
            bool isNotNewRow = e.Row.RowIndex < Variants.Count - 1; //The last row is always an empty new row which we don't validate.

            // Validators apply only to scalar data types, and data type id 8 is excluded.
            if (isNotNewRow && property.DataType.Definition == DataTypeDefinition.Scalar && property.DataType.DataTypeId != 8)
            {
                if (property.DataType.Nullable == false)
                {
                    var validator = new RequiredFieldValidator();
                    validator.ControlToValidate = controlToValidateAgainst.ID;
                    validator.Display = ValidatorDisplay.Static; 
                    // The static "!" marker keeps its space in the cell even while the value is
                    // valid.
                    validator.ErrorMessage = "!";

                    e.Row.Cells[cellIndex].Controls.Add(validator);  
                }

                if (!string.IsNullOrEmpty(property.DataType.ValidationExpression))
                {
                    var validator = new RegularExpressionValidator();
                    validator.ControlToValidate = controlToValidateAgainst.ID;
                    validator.Display = ValidatorDisplay.Static; 
                    validator.ErrorMessage = "!";
                    validator.ValidationExpression = property.DataType.ValidationExpression;

                    e.Row.Cells[cellIndex].Controls.Add(validator);
                }
            }
        }

        private void InitializeGridView()
        {
            var localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();
            foreach (var property in VariantProductDefinitionFields)
            {
                // Headers use the field's localized display name, one column per field in
                // SortOrder.
                var column = new TemplateField { HeaderText = property.GetDisplayName(localizationContext) };
                VariantsGridView.Columns.Add(column);
            }

            // The blank row is added after the columns, so the first binding already shows it.
            AddEmptyVariant();
        }

        protected virtual Control GetInitializedControlForField(ProductDefinitionField field, Product product)
        {
            var dataTypes = new DataTypeControlFactory(Page);
            // Virtual so that a subclass can supply a different editor. The initial value comes
            // from the product's field indexer.
            return dataTypes.CreateControl(field, product[field.Name].Value);
        }

        #region IHasTabPage Members

        public void InitializeTabPage(umbraco.uicontrols.TabPage tabPage)
        {
            
        }

        public bool ShowTab
        {
            // The tab appears only when the product definition is a product family.
            get { return View.ProductDefinition.IsProductFamily(); }
        }

        #endregion
    }
}
