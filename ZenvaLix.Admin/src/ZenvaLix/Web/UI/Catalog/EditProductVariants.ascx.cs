/*
 * Edits a product family's variants in a bulk-edit grid that gets one template column per variant
 * field of the product's definition. Each request adds those columns and one empty variant row in
 * Page_Init and binds the grid, and RowDataBound fills each row's cells with property editors and
 * validators. When the view saves, the grid's bulk update runs first, and RowUpdating copies row
 * values into the variant objects, adding the empty one to the product once its SKU is filled in.
 * After the save, View_Saved hides the old field columns and rebuilds them. Deleting a row instead
 * removes the variant, saves the parent and redirects back to the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Web.UI.ZenvaLix.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
    public class EditProductVariants : Presentation.Web.Controls.ViewEnabledControl<Presentation.Views.Catalog.IEditProductView>, Presentation.Web.Pages.ISection
    {
        private readonly IUrlResolver UrlResolver = ObjectFactory.Instance.Resolve<IUrlResolver>();
        /// <summary>
        /// Working list of variants shown in the grid, including the empty row added by
        /// AddEmptyVariant; it lives only as long as this control instance, so each request
        /// rebuilds it from the product.
        /// </summary>
        private ICollection<Product> _variants;
        /// <summary>
        /// Set by RowUpdating when the empty row has become a real variant, and read by View_Saved
        /// to decide whether a fresh empty row is needed after the save.
        /// </summary>
        private bool _newVariantWasAddedDuringSave;

        protected BulkEditGridView VariantsGridView;

        /// <summary>
        /// Lazily copies the product's variants into a separate list, so appending or inserting the
        /// empty variant here doesn't add it to View.Product.Variants; the setter copies its input
        /// as well.
        /// </summary>
        protected ICollection<Product> Variants
        {
            get
            {
                if (_variants == null)
                {
                    _variants = new List<Product>(View.Product.Variants);
                }

                return _variants;
            }
            set
            {
                _variants = new List<Product>(value);
            }
        }

        protected IEnumerable<ProductDefinitionField> VariantProductDefinitionFields
        {
            get
            {
                // Rebuilt on every access: keeps fields that are variant properties, not deleted,
                // with a non-deleted data type, not multilingual and rendered in the editor,
                // ordered by SortOrder. Column creation, RowDataBound and RowUpdating all walk
                // this same order.
                return
                    View.Product.GetDefinition().GetDefinitionFields().Cast<ProductDefinitionField>().Where(
                        field => field.IsVariantProperty && !field.Deleted && !field.DataType.Deleted && !field.Multilingual && field.RenderInEditor).
                        OrderBy(field => field.SortOrder).ToList();
            }
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            VariantsGridView.RowDataBound += VariantsGridView_RowDataBound;
            VariantsGridView.RowUpdating += VariantsGridView_RowUpdating;
            VariantsGridView.RowDeleting += VariantsGridView_RowDeleting;
            
            // Runs on every request, so the dynamic columns and an empty variant row exist before
            // this request's grid events fire.
            InitializeGridView(true, true);
        }

        private void View_Saving(object sender, EntityCommandEventArgs<Product> e)
        {
            // Runs before the product is saved; RowUpdating, wired in Page_Init, is the handler
            // that writes each row's values to its variant.
            VariantsGridView.BulkUpdate();
        }

        /// <summary>
        /// This will add a variant to the bottom of the list.
        /// If the product already has a full page of variants, it is added to the top instead.
        /// </summary>
        private void AddEmptyVariant()
        {
            var emptyVariant = GetEmptyVariant();
            // Compares against the product's saved variant count, not the working list. Example:
            // with PageSize 10 and 10 variants the empty row goes to index 0 instead of index 10,
            // which would fall on the grid's second page.
            if (View.Product.Variants.Count >= VariantsGridView.PageSize)
            {
                // Inserting builds a new list that is then assigned through the setter, which
                // copies it again.
                var newDataSource = Variants.ToList();
                newDataSource.Insert(0, emptyVariant);
                Variants = newDataSource;
            }
            else
            {
                Variants.Add(emptyVariant);
            }
        }

        private Product GetEmptyVariant()
        {
            // Not added to the product here; RowUpdating adds it only when its row comes back with
            // id 0 and a SKU.
            return new Product { ParentProduct = View.Product, ProductDefinition = View.Product.ProductDefinition };
        }

        private void RefreshEditor()
        {
            // Rebuilds the edit page address from the current id, the tab that was active in the
            // posted form and the parent category, and hands it to the RefreshEditor(string)
            // overload.
            var redirect = string.Format("/catalog/EditProduct.aspx?id={0}&currenttab={1}&parentcategoryid={2}&redirect=fromBackend", QueryString.Common.Id, Request.Form["activetab"], QueryString.Catalog.ParentCategoryId);
            
            RefreshEditor(redirect);
        }

        private void VariantsGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The variant is identified by the row's hidden id field, then reloaded with
            // Product.Get rather than taken from the working list.
            var productId = VariantsGridView.GetNewValue<int>(e.RowIndex, "ProductIdHiddenField");
            var variant = Product.Get(productId);

            // Removing before raising the save means the parent is saved without this variant; the
            // delete event is raised between the two.
            View.Product.RemoveVariant(variant);
            View.RaiseDeleteVariant(new EntityCommandEventArgs<Product>(variant));
            View.RaiseSaveEvent(new EntityCommandEventArgs<Product>(View.Product));

            // Reloads the editor page instead of rebinding the grid, so the working list and
            // columns are rebuilt on the next request.
            RefreshEditor();
        }

        private void VariantsGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            var productId = VariantsGridView.GetNewValue<int>(e.RowIndex, "ProductIdHiddenField");
            var variantSku = VariantsGridView.GetNewValue<string>(e.RowIndex, "VariantSkuTextBox");
            var name = VariantsGridView.GetNewValue<string>(e.RowIndex, "NameTextBox");

            // This is the "just added a new variant, but want to update the other ones"-scenario.
            // Ignore this update if the id is 0 (new) and the sku is null (can happen if no new empty row is added)
            if (productId == 0 && string.IsNullOrEmpty(variantSku))
            {
                // A blank new row leaves the flag false, so View_Saved doesn't add a second empty
                // row next to the one Page_Init already put in Variants.
                _newVariantWasAddedDuringSave = false;
                return;
            }

            // An id of 0 matches the empty variant in the working list; any other id matches a
            // loaded variant.
            var variant = Variants.FirstOrDefault(p => p.ProductId == productId);

            // First save of the empty row: it joins the product, and the flag tells View_Saved to
            // add a new empty row.
            if (variant.ProductId == 0)
            {
                View.Product.AddVariant(variant);
                _newVariantWasAddedDuringSave = true;
            }

            variant.VariantSku = TextSanitizer.SanitizeInput(variantSku);
            variant.Name = TextSanitizer.SanitizeInput(name);
            variant.ParentProduct = View.Product;
            // Each variant carries its parent's Sku; what sets it apart is its VariantSku.
            variant.Sku = View.Product.Sku;

            foreach (var variantsProperty in VariantProductDefinitionFields)
            {
                // VariantSku comes from its own text box above, so its property editor is skipped.
                if (variantsProperty.Name == "VariantSku")
                    continue;

                // Editors are found by field name because GetInitializedControlForField gives each
                // editor that name as its ID; a row without that editor throws rather than
                // skipping the field.
                var control = VariantsGridView.Rows[e.RowIndex].FindControl(variantsProperty.Name) as PropertyEditor;
                if (control == null)
                {
                    throw new InvalidOperationException(
                        "Could not find a control for variant field '{0}'".FormatWith(variantsProperty.Name));
                }

                var value = control.GetValue();

                // Every value is stored in its string form through the variant's indexer, keyed by
                // field name.
                variant[variantsProperty.Name].Value = Convert.ToString(value);
            }
        }

        private void View_Saved(object sender, EntityCommandEventArgs<Product> e)
        {
            // Refresh the grid with current variants and properties if save wasn't called from a rowdelete
            for (int i = VariantsGridView.Columns.Count, j = 3; j < i; j++)
            {
                // Columns from index 3 on are the field columns added by earlier
                // InitializeGridView calls; they are hidden rather than removed, and new ones are
                // appended next. Example: 3 fixed columns and 2 fields give 5 columns; after this,
                // 3 and 4 are hidden and the rebuilt ones land at 5 and 6.
                VariantsGridView.Columns[j].Visible = false;
            }

            // Adds an empty row only when the previous one was just saved; see RowUpdating.
            InitializeGridView(_newVariantWasAddedDuringSave, true);
        }

        private void VariantsGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The visible state of all of the columns needs to be set during data bound, otherwise it throws "collection was modified" exceptions.
            if (View.Product.ProductDefinition.IsProductFamily() && VariantProductDefinitionFields.Any())
            {
                // Rows whose first cell has no such hidden field get no editors.
                var clientIdHiddenField = e.Row.Cells[0].FindControl("ProductIdHiddenField") as HiddenField;
                if (clientIdHiddenField != null)
                {
                    // Int32.Parse throws if the hidden field holds anything but an integer.
                    var productId = Int32.Parse(clientIdHiddenField.Value);

                    // Find first visible field...
                    var cellIndexFirst = 3;
                    // Skips the field columns View_Saved hid, so editors go into the newest set;
                    // with none hidden this stays at 3.
                    while (!VariantsGridView.Columns[cellIndexFirst].Visible)
                    {
                        cellIndexFirst++;
                    }

                    var variant = Variants.SingleOrDefault(x => x.ProductId == productId);

                    var cellIndex = cellIndexFirst;
                    
                    foreach (var variantsProperty in VariantProductDefinitionFields)
                    {
                        var editor = GetInitializedControlForField(variantsProperty, variant);

                        // Cell index and field order advance together, matching the column order
                        // InitializeGridView added.
                        e.Row.Cells[cellIndex].Controls.Add(editor);

                        // Add a required field validator if the variant's sku is not empty, and the data type requires it
                        AddValidationIfRequired(variant, e, variantsProperty, cellIndex, editor);

                        cellIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Both validators are added only for rows with a non-blank VariantSku, so the empty row
        /// can be left blank without failing validation. They target the editor by its ID, the
        /// field name, show "*" in the cell and use the SKU plus the field's display name as the
        /// message.
        /// </summary>
        private void AddValidationIfRequired(Product variant, GridViewRowEventArgs e, ProductDefinitionField property, int cellIndex, Control controlToValidateAgainst)
        {
            // Add a required field validator if the variant's sku is not empty, and the data type requires it
            if (!property.DataType.Nullable && !string.IsNullOrWhiteSpace(variant.VariantSku))
            {
                var requiredFieldValidator = new RequiredFieldValidator();
                requiredFieldValidator.ControlToValidate = controlToValidateAgainst.ID;
                requiredFieldValidator.Display = ValidatorDisplay.Static;
                requiredFieldValidator.ErrorMessage = TextSanitizer.SanitizeOutput("{0}: {1}".FormatWith(variant.VariantSku, property.GetDisplayName()));
                requiredFieldValidator.Text = "*";

                e.Row.Cells[cellIndex].Controls.Add(requiredFieldValidator);
            }

            // Add a regular expression validator
            if (property.DataType.RegexValidationEnabled && !string.IsNullOrWhiteSpace(variant.VariantSku))
            {
                var regularExpressionValidator = new RegularExpressionValidator();
                regularExpressionValidator.ControlToValidate = controlToValidateAgainst.ID;
                regularExpressionValidator.Display = ValidatorDisplay.Static;
                regularExpressionValidator.ErrorMessage = TextSanitizer.SanitizeOutput("{0}: {1}".FormatWith(variant.VariantSku, property.GetDisplayName()));
                regularExpressionValidator.Text = "*";
                regularExpressionValidator.ValidationExpression = property.DataType.ValidationExpression;

                e.Row.Cells[cellIndex].Controls.Add(regularExpressionValidator);
            }
        }

        /// <summary>
        /// Columns must be added before DataBind so RowDataBound finds a cell for each field; each
        /// header holds the sanitized display name and description as HTML spans.
        /// </summary>
        private void InitializeGridView(bool addEmptyVariant, bool dataBind)
        {
            foreach (ProductDefinitionField variantsProperty in VariantProductDefinitionFields)
            {
                var templatefield = new TemplateField
                {
                    HeaderText = string.Format("<span class='propertyName'>{0}</span><br/><span class='propertyDescription'>{1}</span>", TextSanitizer.SanitizeOutput(variantsProperty.GetDisplayName()), TextSanitizer.SanitizeOutput(variantsProperty.GetDescription()))
                };
                
                VariantsGridView.Columns.Add(templatefield);
            }

            if (addEmptyVariant)
            {
                // Add a row to every variant
                AddEmptyVariant();
            }

            if (dataBind)
            {
                VariantsGridView.DataBind();
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply another editor, but RowUpdating expects a
        /// PropertyEditor whose ID is the field name.
        /// </summary>
        protected virtual Control GetInitializedControlForField(ProductDefinitionField field, Product product)
        {
            return new PropertyEditor { CssClass = "inline", ID = field.Name, Property = product[field.Name] };
        }

        public IList<Presentation.Web.Pages.ICommand> GetCommands()
        {
            // Needed for ISection-interface
            return null;
        }

        public bool Show
        {
            // The section is shown only for product-family definitions.
            get { return View.ProductDefinition.IsProductFamily(); }
        }

        protected bool CanDeleteProduct()
        {
            // Without a parent category, deletion is refused with no lookup; otherwise permission
            // is checked against the category's catalog.
            if (View.ParentCategoryId <= 0) return false;
            var category = Category.Get(View.ParentCategoryId);
            return ObjectFactory.Instance.Resolve<ISecurityService>().CanDeleteProduct(category.ProductCatalog);
        }

        protected string  GetVariantPriceEditorUrl(Product variant)
        {
           // Both dialog URLs carry the variant id and the parent category id, and are resolved
           // through UrlResolver.
           return UrlResolver.ResolveUrl("/catalog/dialogs/editvariantprices.aspx?id={0}&parentcategoryid={1}".FormatWith(variant.ProductId, View.ParentCategoryId));
        }

        protected string GetVariantDescriptionEditorUrl(Product variant)
        {
            return UrlResolver.ResolveUrl("/catalog/dialogs/editvariantdescription.aspx?id={0}&parentcategoryid={1}".FormatWith(variant.ProductId, View.ParentCategoryId));
        }

        protected void UniqueVariantSkuValidator_Validate(object source, ServerValidateEventArgs args)
        {
            // Collects the text of every SKU box in the grid's rows, then fails the value if it
            // occurs more than once. Example: rows A, B, A make A invalid and B valid.
            IList<string> variantSkuList = new List<string>();
            foreach (GridViewRow row in VariantsGridView.Rows)
            {
                var skuTextBox = row.FindControl("VariantSkuTextBox") as TextBox;
                if (skuTextBox != null)
                {
                    variantSkuList.Add(skuTextBox.Text);
                }
            }

            //finding skus with more an 1 occurrence
            var duplicates = variantSkuList.GroupBy(x => x)
                        .Where(x => x.Count() > 1);

            args.IsValid = duplicates.All(x => x.Key != args.Value);
        }

        protected void VariantsGrid_OnPageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            var gridView = (BulkEditGridView)sender;
            gridView.PageIndex = e.NewPageIndex;
            // Binds the product's own variants rather than the working list, so the unsaved empty
            // row isn't shown after paging.
            gridView.DataSource = View.Product.Variants;
            gridView.DataBind();
        }

        protected string GetRequiredSkuMessage()
        {
            // Reads the RequiredSku entry from the control's local resources; ToString throws if
            // the entry is missing.
            return GetLocalResourceObject("RequiredSku").ToString();
        }
    }
}
