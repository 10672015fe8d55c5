/*
 * Dialog page that edits which products a catalog product is related to for one relation type. On
 * every request it rebuilds a multi-picker, preselected with the ids of the products this product
 * already relates to under the selected type. On save, the posted selection is compared with the
 * stored relations: missing relations are added and unselected ones are removed. When the two-way
 * box is checked, reverse relations from each selected product back to this product are also
 * added. Afterwards a script reloads the product editor's relations tab and closes the modal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZenvaLix;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Controls;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
    public partial class CreateProductRelation : ProtectedPage
    {
        /// <summary>
        /// Queries every relation type on each access and copies the result into a new list;
        /// nothing in this class caches it.
        /// </summary>
        protected IList<ProductRelationType> RelationTypes
        {
            get { return ProductRelationType.All().ToList(); }
        }

        /// <summary>
        /// Resolved from the object factory on every access, and virtual so a subclass can supply
        /// another sanitizer.
        /// </summary>
        protected virtual ITextSanitizer TextSanitizer { get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); } }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding runs only on the first request, so a postback does not rebind the page's
            // controls over the values the user posted.
            if (!IsPostBack)
            {
                DataBind();
            }

            // The picker is built from whichever relation type is selected at this point, so its
            // defaults follow the current dropdown value.
            var relationTypeId = Convert.ToInt32(RelationTypeSelector.SelectedValue);
            // Collects the ids of the products that the current product, whose id comes from the
            // query string, already relates to with this type; they become the picker's
            // preselected values as strings.
            var productRelations = Product.Get(Common.Id).ProductRelations.Where(x => x.ProductRelationType.ProductRelationTypeId == relationTypeId).Select(x => x.RelatedProduct.ProductId).ToList();
            var defaultValues = productRelations.Select(x => x.ToString()).ToList();
            // The picker is a dynamic control, so it is created and added on every request,
            // postbacks included. SaveButton_Clicked reads it back from the placeholder, which
            // works because Page_Load runs before button click handlers.
            var productMultiPicker = new ZenvaLixMultiPicker("relatedProducts", defaultValues, TreeSection.ProductCatalog, PickerType.Products);
            productMultiPicker.Attributes["class"] = "multiPickerContainer-CreateProductRelation";
            ProductRelationsPlaceHolder.Controls.Add(productMultiPicker);
        }

        /// <summary>
        /// Saves the button_ clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            // An empty value means no relation type is selected, and the save is then skipped
            // without any message.
            var relationTypeIdString = TextSanitizer.SanitizeInput(RelationTypeSelector.SelectedValue);
            if (string.IsNullOrEmpty(relationTypeIdString))
            {
                return;
            }

            // int.Parse throws on a non-numeric value, and the existence check then rejects ids
            // that parse but match no relation type.
            var relationTypeId = int.Parse(relationTypeIdString);
            var typeExists = ProductRelationType.Exists(a => a.ProductRelationTypeId == relationTypeId);
            if (!typeExists)
            {
                throw new Exception(string.Format("This relationTypeId: {0} does not exist", relationTypeId));
            }

            var isTwowayRelationshipChecked = TwoWayRelationshipCheckBox.Checked;

            // Relies on the picker added in Page_Load being the first control in the placeholder;
            // its selected values are product ids as strings.
            var control = ProductRelationsPlaceHolder.Controls[0] as ZenvaLixMultiPicker;
            var selectedValues = control.GetSelectedValues();

            // The ids are passed as a lazy projection, so each enumeration inside AddRelations
            // converts the strings again.
            AddRelations(Common.Id, relationTypeId, selectedValues.Select(x => Convert.ToInt32(x)),
                         isTwowayRelationshipChecked);

            // Points the content frame back at the product editor on its relations tab, passing
            // the parent category id along, and closes the modal. Script blocks are identified by
            // type and key, so if the permission check already registered its message under the
            // same refresh key, this block is not added and the message shows instead.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(
                                                            JavaScriptFactory.ContentFrameFunction(
                                                                string.Format(
                                                                    "/catalog/EditProduct.aspx?id={0}&currenttab={1}&parentcategoryid={2}",
                                                                    Common.Id, "EditProductRelations.ascx", Request.QueryString["ParentCategoryId"])),
                                                            JavaScriptFactory.CloseModalWindowFunction()));
        }

        /// <summary>
        /// Syncs the outgoing relations first and handles the reverse direction only when two-way
        /// creation is requested. Example: with productIds {7, 8} and the flag set, the product
        /// gets relations to 7 and 8, and then 7 and 8 each get a relation back to it where they
        /// lack one.
        /// </summary>
        private void AddRelations(int productId, int relationTypeId, IEnumerable<int> productIds, bool createTwoWayRelationShips)
        {
            AddRelationsFromProductToOtherProducts(productId, relationTypeId, productIds.ToList());

            if (!createTwoWayRelationShips)
            {
                return;
            }

            AddRelationsToProductFromOtherProducts(productId, relationTypeId, productIds);
        }

        private void AddRelationsToProductFromOtherProducts(int productId, int relationTypeId, IEnumerable<int> productIds)
        {
            //get existing two way relations on specified productId                        
            var relationsWhereProductIsRelated = ProductRelation.All().Where(relation => relation.RelatedProduct.ProductId == productId && relation.ProductRelationType.ProductRelationTypeId == relationTypeId).Select(relation => relation.Product.ProductId);
           
            // In this method the target of the reverse relations is the dialog's own product, so
            // it is loaded as relatedProduct.
            var relatedProduct = Product.Get(productId);
            if (relatedProduct == null)
            {
                throw new NullReferenceException("relatedProduct cannot be null.");
            }

            var relationType = ProductRelationType.SingleOrDefault(a => a.ProductRelationTypeId == relationTypeId);
            if (relationType == null)
            {
                throw new NullReferenceException("relationType cannot be null");
            }

            //Create all relations that are lacking.
            foreach (var relatedProductId in productIds.Except(relationsWhereProductIsRelated))
            {
                // The Except above drops products that already point back and removes duplicate
                // ids. Each remaining id is also checked against the stored relations before a
                // relation is created.
                if (ProductRelation.Exists(x => x.Product.ProductId == relatedProductId && x.RelatedProduct.ProductId == productId &&  x.ProductRelationType.ProductRelationTypeId == relationTypeId))
                    continue;

                var product = Product.Get(relatedProductId);
                if (product == null)
                {
                    throw new NullReferenceException("product cannot be null.");
                }

                // Builds the reverse relation with the selected product as owner and the dialog's
                // product as the related one. Each owner is saved on its own with Product.Save,
                // not through the save pipeline.
                var productRelation = new ProductRelation
                                  {
                                      Product = product,
                                      RelatedProduct = relatedProduct,
                                      ProductRelationType = relationType
                                  };

                product.AddRelatedProduct(productRelation);
                product.Save();
            }
        }

        /// <summary>
        /// Only attaches a new relation to the from product's collection; nothing is saved here, so
        /// callers must save from afterwards.
        /// </summary>
        void CreateProductRelationInternal(global::ZenvaLix.EntitiesV2.Product from, global::ZenvaLix.EntitiesV2.Product to, ProductRelationType productRelationType)
        {
            var productRelation = new ProductRelation
            {
                Product = from,
                ProductRelationType = productRelationType,
                RelatedProduct = to
            };

            from.AddRelatedProduct(productRelation);
        }

        private void AddRelationsFromProductToOtherProducts(int productId, int relationTypeId, IList<int> selectedProductIds)
        {
            // Without edit rights on the parent category's catalog, a permission message is
            // registered under the refresh key and nothing is added or removed.
            if (!UserIsAllowToAddRelations())
            {
                string permissionerrorMessage = Resources.Admin.add_relations_from_product_to_other_products_message;
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                            JavaScriptFactory.CreateJavascript(
                                                                JavaScriptFactory.ShowSpeechBubbleFunction(
                                                                    false,
                                                                    "Permission error",
                                                                    permissionerrorMessage)));

                return;
            }

            var product = Product.Get(productId);
            if (product == null)
            {
                throw new NullReferenceException("product cannot be null");
            }

            var relationType = ProductRelationType.Get(relationTypeId);
            if (relationType == null)
            {
                throw new NullReferenceException("relationType cannot be null");
            }

            // Restricts to relations of the chosen type, so relations of other types are left
            // untouched by the comparison below.
            var existingRelations = product.ProductRelations.Where(x => x.ProductRelationType == relationType).ToList();

            // Compares the selection with the stored relations. Example: existing related ids {2,
            // 3} and selected {3, 4} give adds {4}, removes the relation to 2, and 3 is kept. An
            // empty selection removes every relation of this type.
            var adds = selectedProductIds.Where(x => existingRelations.All(y => y.RelatedProduct.ProductId != x)).ToList();
            var removes = existingRelations.Where(x => selectedProductIds.All(y => y != x.RelatedProduct.ProductId)).ToList();

            foreach (var id in adds)
            {
                var relatedProduct = Product.Get(id);
                if (relatedProduct == null)
                {
                    throw new NullReferenceException("relatedProduct cannot be null");
                }

                CreateProductRelationInternal(product, relatedProduct, relationType);

                // With two-way on, the reverse relation is attached to the related product and
                // saved through the pipeline right away, because only the main product is saved at
                // the end.
                if (TwoWayRelationshipCheckBox.Checked)
                {
                    CreateProductRelationInternal(relatedProduct, product, relationType);
                    SaveProductPipeLine.Execute(relatedProduct);
                }
            }

            foreach (var relation in removes)
            {
                // Removal is one-way: a reverse relation from the other product back to this one
                // is not removed here.
                product.RemoveRelatedProduct(relation);
            }

            // A single pipeline save of the main product persists both the additions and the
            // removals made above.
            SaveProductPipeLine.Execute(product);
        }

        /// <summary>
        /// Permission depends on the catalog that owns the parent category named in the query
        /// string, not on the product itself. A missing category throws instead of returning false.
        /// </summary>
        private bool UserIsAllowToAddRelations()
        {
            var securityService = ObjectFactory.Instance.Resolve<global::ZenvaLix.Security.ISecurityService>();
            var currentCatalog = Category.Get(global::ZenvaLix.Presentation.Web.QueryString.Catalog.ParentCategoryId);            
            if (currentCatalog == null)
            {
                throw new InvalidOperationException(
                    "Could not locate catalog for category. Please make sure that 'parentCcategotyId' parameter is present in the querystring.");
            }

            return securityService.CanEditProduct(currentCatalog.ProductCatalog);
        }

        /// <summary>
        /// Resolves the pipeline registered under the name SaveProduct on each access.
        /// </summary>
        public IPipeline<Product> SaveProductPipeLine { get{ return ObjectFactory.Instance.Resolve<IPipeline<Product>>("SaveProduct"); }}

    }
}
