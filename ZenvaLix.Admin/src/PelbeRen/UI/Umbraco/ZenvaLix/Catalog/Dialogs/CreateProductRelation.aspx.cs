/*
 * Dialog that relates the product named by the Id query string to products picked in a catalog
 * selector, under a chosen relation type. On save it checks the relation type and reads the
 * two-way checkbox and the selected product ids. It then stores a ProductRelation from the current
 * product to each picked product, and, if two-way is checked, one from each picked product back to
 * it. Pairs that already exist are skipped. It then registers script that reloads the product
 * editor on its relations tab and closes the modal window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using umbraco.uicontrols;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Web.UI.Controls;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog.Dialogs
{
    public partial class CreateProductRelation : UmbracoProtectedPage
    {
        protected IList<ProductRelationType> RelationTypes
        {
            // Each read queries all relation types again and copies them into a new list.
            get { return ProductRelationType.All().ToList(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps a rebind on postback from resetting the
            // selector's chosen value.
            if (!IsPostBack)
                DataBind();
        }

        public override void InitializeTabView(TabView tabView)
        {
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            var relationTypeValueFromSelectedItem = RelationTypeSelector.SelectedValue;
            // With no relation type chosen, nothing is saved and no script is registered, so the
            // dialog stays open.
            if(string.IsNullOrEmpty(relationTypeValueFromSelectedItem))
                return;

            // A value that is not a number makes int.Parse throw a FormatException.
            int relationTypeId = int.Parse(RelationTypeSelector.SelectedValue);
            if (!ProductRelationType.Exists(a => a.ProductRelationTypeId == relationTypeId))
                throw new Exception(string.Format("This relationTypeId: {0} does not exist", relationTypeId));

            var createTwoWayRelationShips = TwoWayRelationshipCheckBox.Checked;
            IList<int> selectedProductIdsToRelateCurrentProductTo = catalogItemSelector.GetSelectedValues();

            // Example: product 5, picked ids 7 and 9, two-way checked: relations 5→7, 5→9, 7→5 and
            // 9→5 are created.
            AddRelations(QueryString.Common.Id, relationTypeId, selectedProductIdsToRelateCurrentProductTo, createTwoWayRelationShips);

            // This runs only after all relations are saved, because any exception above ends the
            // handler first. The ParentCategoryId value is URL-encoded before it goes back into
            // the reload address.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(
                    JavaScriptFactory.ContentFrameFunction( string.Format("/umbraco/zenvalix/catalog/EditProduct.aspx?id={0}&activeTab={1}&parentcategoryid={2}", QueryString.Common.Id, "EditProductRelations.ascx", HttpUtility.UrlEncode(Request.QueryString["ParentCategoryId"]))),
                    JavaScriptFactory.CloseModalWindowFunction()));
        
        }

        private void AddRelations(int productId, int relationTypeId, IEnumerable<int> productIds, bool createTwoWayRelationShips)
        {
            // Forward relations are always written; the reverse ones are added after them only
            // when the checkbox is set.
            AddRelationsFromProductToOtherProducts(productId, relationTypeId, productIds);

            if (createTwoWayRelationShips)
                AddRelationsToProductFromOtherProducts(productId, relationTypeId, productIds);
        }

        private void AddRelationsToProductFromOtherProducts(int productId, int relationTypeId, IEnumerable<int> productIds)
        {
            // These are the ids of products that already point at the current product with this
            // type. They are removed from the picked ids before the loop.
            IQueryable<int> productIdsOnExistingRelations =
                ProductRelation.All()
                .Where(relation => relation.RelatedProductId == productId && relation.ProductRelationTypeId == relationTypeId)
                .Select(relation => relation.ProductId);

            Product relatedProduct = 
                Product.SingleOrDefault(a => a.ProductId == productId);
            // In this direction the current product is the related side of each new relation.
            if(relatedProduct == null)
                throw new NullReferenceException("relatedProduct cannot be null.");

            ProductRelationType relationType = 
                ProductRelationType.SingleOrDefault(a => a.ProductRelationTypeId == relationTypeId);
            
            if(relationType == null)
                throw new NullReferenceException("relationType cannot be null");

            // Enumerable.Except also drops duplicate ids. Example: picked [7, 7, 9] with 9→5
            // already stored leaves only 7.
            foreach (var relatedProductId in productIds.Except(productIdsOnExistingRelations))
            {
                // This checks the database again just before each insert, on top of the set taken
                // when the loop started.
                if(ProductRelation.Exists(x => x.ProductId == relatedProductId && x.RelatedProductId == productId && x.ProductRelationTypeId == relationTypeId))
                    continue;
                Product product = 
                    Product.SingleOrDefault(a => a.ProductId == relatedProductId);

                // A picked id with no product throws here, after any earlier relations in this
                // loop have already been saved.
                if (product == null)
                    throw new NullReferenceException("product cannot be null.");

                // The picked product is the owner and the current product is the related one, the
                // reverse of the forward method.
                ProductRelation productRelation = new ProductRelation
                          {
                              Product = product,
                              RelatedProduct = relatedProduct,
                              ProductRelationType = relationType
                          };
                productRelation.Save();
            }
        }

        private void AddRelationsFromProductToOtherProducts(int productId, int relationTypeId, IEnumerable<int> productIds)
        {
            Product product = Product.SingleOrDefault(a => a.ProductId == productId);

            if (product == null)
                throw new NullReferenceException("product cannot be null");

            ProductRelationType relationType =
                ProductRelationType.SingleOrDefault(a => a.ProductRelationTypeId == relationTypeId);

            if (relationType == null)
                throw new NullReferenceException("relationType cannot be null");

            // The picked ids are not filtered first; each one is checked against stored relations
            // inside the loop.
            foreach (var relatedProductId in productIds)
            {
                if (ProductRelation.Exists(x => x.ProductId == productId && x.RelatedProductId == relatedProductId && x.ProductRelationTypeId == relationTypeId))
                    continue;

                Product relatedProduct =
                    Product.SingleOrDefault(a => a.ProductId == relatedProductId);

                if (relatedProduct == null)
                    throw new NullReferenceException("relatedProduct cannot be null");

                ProductRelation relation = new ProductRelation
                {
                    Product = product,
                    ProductRelationType = relationType,
                    RelatedProduct = relatedProduct,
                };
                relation.Save();

            }
        }
    }
}
