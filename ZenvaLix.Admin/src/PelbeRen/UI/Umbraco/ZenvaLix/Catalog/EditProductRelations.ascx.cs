/*
 * Shows, on a product edit tab, the products that the current product is related to, and lets the
 * user add or delete those relations. The RelatedProducts property builds rows by joining all
 * products with all relations and keeping the relations that start from the current product.
 * InitializeTabPage adds a toolbar button that opens a modal dialog for creating a relation.
 * DeleteButton_Clicked removes one relation and reloads the edit page on this same tab.
 * ParentCategoryId is read from the query string and carried into each row and into the reload
 * URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public class EditProductRelations : ViewEnabledControl<IEditProductView>, IHasTabPage
    {
        /// <summary>
        /// Returns -1 when the ParentCategoryId query value is missing or is not an integer, so
        /// "abc" or an absent key both give -1.
        /// </summary>
        protected int ParentCategoryId
        {
            get
            {
                var value = -1;

                var isSuccess = Int32.TryParse(Request.QueryString["ParentCategoryId"], out value);

                if (isSuccess)
                {
                    return value;
                }

                return -1;
            }
        }

        protected List<ProductRelationViewObject> RelatedProducts
        {
            get
            {
                // Joins on RelatedProductId, so each row is the target product of a relation whose
                // source is the current product. Rows are sorted by relation type name. The query
                // runs again on every read of this property.
                var relatedProducts = from product in Product.All()
                        join relation in ProductRelation.All()
                        on product.ProductId equals relation.RelatedProductId
                        where relation.ProductId == View.Product.ProductId
                        orderby relation.ProductRelationType.Name
                        select new
                        {
                            ProductRelationId = relation.ProductRelationId,
                            Product = product,
                            Name = relation.ProductRelationType.Name
                        };

                var cots = new List<ProductRelationViewObject>();

                foreach(var item in relatedProducts)
                {
                    // Each row copies the query-string ParentCategoryId so it sits alongside the
                    // product and relation id.
                    var cot = new ProductRelationViewObject
                        {
                            Product = item.Product,
                            ProductRelationId = item.ProductRelationId,
                            ProductRelationTypeName = item.Name,
                            ParentCategoryId = this.ParentCategoryId
                        };

                   cots.Add(cot);
                }

                return cots;
            }
        }

        #region IHasTabPage Members

        public void InitializeTabPage(umbraco.uicontrols.TabPage tabPage)
        {
            var createProductRelation = tabPage.Menu.NewImageButton();
            // The ParentCategoryId query value is JavaScript-encoded before it goes into the
            // quoted script, while the product id is inserted as is. Ending with "return false"
            // stops the image button from posting back.
            createProductRelation.Attributes.Add("onclick", "ZenvaLixClientMgr.openModal('/umbraco/zenvalix/catalog/dialogs/createproductrelation.aspx?id=" + View.ProductId + "&parentcategoryid=" + HttpUtility.JavaScriptStringEncode(Request.QueryString["ParentCategoryId"]) + "', 'Create Product Relation', 700,500); return false;");
            createProductRelation.ToolTip = "Add new relation";
            createProductRelation.ImageUrl = "/umbraco/LiveEditing/Modules/CreateModule/create.png";
        }

        public bool ShowTab
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// CommandArgument must hold the relation id as an integer, otherwise int.Parse throws
        /// before anything is deleted.
        /// </summary>
        protected void DeleteButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            var imageButton = (ImageButton) sender;
            int relationId = int.Parse(imageButton.CommandArgument);
            ProductRelation.Delete(x => x.ProductRelationId == relationId);

            // After the delete, a client script reloads the content frame with activeTab pointing
            // at this control, so the user comes back to this tab. ParentCategoryId is passed as
            // -1 when it was absent.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(
                                                            JavaScriptFactory.ContentFrameFunction(
                                                                string.Format(
                                                                    "/umbraco/zenvalix/catalog/EditProduct.aspx?id={0}&activeTab={1}&parentcategoryid={2}",
                                                                    QueryString.Common.Id, "EditProductRelations.ascx", ParentCategoryId))));
        }

        protected class ProductRelationViewObject
        {
            public string ProductRelationTypeName { get; set; }
            public Product Product { get; set; }
            public int ProductRelationId { get; set; }
            public int ParentCategoryId { get; set; }
        }
    }
}
