/*
 * Lists the product's relations to other products, ordered by relation type. Each row carries the
 * parent category id taken from the query string. It offers one command that opens a modal dialog
 * for creating a relation, and a delete button on each row. The list is bound in OnLoad on every
 * request, which runs before the delete click handler. So after deleting a relation and saving the
 * product, the handler registers a script that reloads the editor frame on this tab to show the
 * updated list. The section is hidden for products that are not yet saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using static ZenvaLix.Presentation.Resources;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;

namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditProductRelations : ViewEnabledControl<IEditProductView>, ISection
    {
        /// <summary>
        /// A sanitizer is resolved from the object factory on each access.
        /// </summary>
        protected ITextSanitizer TextSanitizer
        {
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Binding happens on postbacks as well, so the grid always reflects the product as it
            // stands before any click handler in this request runs.
            DataBind();
        }

        /// <summary>
        /// This function returns the ParentCategoryId from the querystring if it is set
        /// if not it returns -1
        /// </summary>
        protected int ParentCategoryId
        {
            get
            {
                // A missing or non-numeric value gives -1, and that -1 is then passed into the
                // dialog and refresh URLs.
                int pcid = -1;

                if (int.TryParse(Request.QueryString["ParentCategoryId"], out pcid))
                    return pcid;
                return -1;
            }
        }

        protected List<ProductRelationViewObject> RelatedProducts
        {
            get
            {
                // A new product has no stored relations, so an empty list is returned without
                // querying.
                if (View.IsNew)
                    return new List<ProductRelationViewObject>();

                IQueryable<Product> products = Product.All();
                IQueryable<ProductRelation> productRelations = ProductRelation.All();

                // Joins every relation whose source is the current product to its related product,
                // so each row shows the target of the relation. Ordering by type id groups
                // relations of the same type together.
                var relations = from product in products
                                join relation in productRelations on product equals relation.RelatedProduct
                                where relation.Product == View.Product
                                orderby relation.ProductRelationType.ProductRelationTypeId
                                select new
                                           {
                                               relation.ProductRelationId,
                                               Product = product,
                                               relation.ProductRelationType.Name
                                           };


                var viewObjects = new List<ProductRelationViewObject>();
                foreach (var relation in relations)
                {
                    // Each anonymous row is copied into a view object, and the view object also
                    // gets the query string's parent category id.
                    var viewObject = new ProductRelationViewObject
                                         {
                                             Product = relation.Product,
                                             ProductRelationId = relation.ProductRelationId,
                                             ProductRelationTypeName = relation.Name,
                                             ParentCategoryId = ParentCategoryId,
                                         };

                    viewObjects.Add(viewObject);
                }

                return viewObjects;
            }
        }

        public IList<ICommand> GetCommands()
        {
            // Opens an 800 by 800 modal for creating a relation, passing the product id and the
            // parent category id.
            return new List<ICommand>
            {
                new ClientImageCommand
                {
                    Icon = Images.Menu.Create,
                    Text = "Add new relation",
                    ClientCommand =
                        JavaScriptFactory.OpenModalFunction(
                            string.Format("/catalog/dialogs/createproductrelation.aspx?id={0}&parentcategoryid={1}",
                                          View.ProductId, ParentCategoryId), "Create Product Relation", 800, 800)
                }
            };
        }

        public bool Show
        {
            get { return !View.IsNew; }
        }

        protected void DeleteButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The button's CommandArgument holds the relation id. int.Parse throws if it is not
            // numeric.
            var productRelationId = int.Parse(((System.Web.UI.WebControls.ImageButton)sender).CommandArgument);
            var productRelationToDelete = ProductRelation.Get(productRelationId);
            View.Product.ProductRelations.Remove(productRelationToDelete);

            // The relation is removed from the product's collection, and saving the product
            // persists the removal.
            View.Product.Save();

            // The list was already bound in OnLoad, so reloading the content frame at the
            // relations tab is what displays the result of the deletion.
            Page.ClientScript.RegisterClientScriptBlock(
            this.GetType(), "refresh", JavaScriptFactory.CreateJavascript
                (
                    JavaScriptFactory.ContentFrameFunction(
                        string.Format("/catalog/EditProduct.aspx?id={0}&currentTab={1}&parentcategoryid={2}",
                                        QueryString.Common.Id, "EditProductRelations.ascx", ParentCategoryId))

                ));
        }

        protected string GetProductEditorUrl()
        {
            return ObjectFactory.Instance.Resolve<IUrlResolver>().ResolveUrl("/catalog/editproduct.aspx");
        }

        protected string GetSku(Product product)
        {
            return TextSanitizer.SanitizeOutput(product.GetSku());
        }

        /// <summary>
        /// A variant returns its parent product's id, and any other product returns its own. For
        /// example, a variant of product 42 gives "42".
        /// </summary>
        protected string GetProductFamilyId(Product product)
        {
            if (product.IsVariant)
            {
                return product.ParentProduct.ProductId.ToString();
            }

            return product.ProductId.ToString();
        }

        /// <summary>
        /// Row model for the relations grid. It combines the relation's id and type name with the
        /// related product and the parent category id for links.
        /// </summary>
        protected class ProductRelationViewObject
        {
            public string ProductRelationTypeName { get; set; }

            public Product Product { get; set; }

            public int ProductRelationId { get; set; }

            public int ParentCategoryId { get; set; }
        }
    }
}
