/*
 * Lets an admin reorder the product catalogs that are not deleted in one catalog group. The query
 * string "id" has the form prefix_number, e.g. "x_5" gives Id 5 and Mode "x". When the Sorter
 * raises Save, the submitted order is copied onto the catalogs, each one is saved, the sorter is
 * rebound, and a script refreshes the tree, shows localized feedback and closes the modal window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Web.UI.Controls;
using System.Collections;
using ZenvaLix.Web.UI.ZenvaLix.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
    public class SortProductCatalogs : ProtectedPage
    {
        protected Sorter Sorter;

        public int Id
        {
            get
            {
                return Convert.ToInt32(this.Request.QueryString["id"].Split('_')[1]);
            }
        }

        public string Mode
        {
            get
            {
                return this.Request.QueryString["id"].Split('_')[0];
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Event subscriptions do not survive postbacks, so the Save handler is attached on
            // every request, not only the first.
            Sorter.Save += SorterSave; 

            if (!IsPostBack)
            {
                Sorter.DataBind();
            }
        }

        private void SorterSave(object sender, EntityCommandEventArgs<IList<ISortable>> e)
        {
            // UpdateSortOrder returns only the catalogs named in the submitted order, and only
            // those are saved.
            ProductCatalogs.ToList().UpdateSortOrder(e.Entity).ForEach(x => x.Save());
            
            Sorter.DataBind();

            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                 JavaScriptFactory.CreateJavascript(JavaScriptFactory.RefreshTree(),
                                        JavaScriptFactory.ShowSpeechBubbleFunction(true, GetLocalResourceObject("FeedbackHeader").ToString(), GetLocalResourceObject("FeedbackBody").ToString()),
                                        JavaScriptFactory.CloseModalWindowFunction(),
                                        JavaScriptFactory.CloseModalWindowFunction()));
        }

        protected IEnumerable<ProductCatalog> ProductCatalogs
        {
            get
            {
                // Queries fresh on each access, so after saving, the rebind shows the new order.
                return ProductCatalogGroup.Get(Id).ProductCatalogs.Where(x => !x.Deleted).OrderBy(x => x.SortOrder).ToList();
            }
        }
    }
}
