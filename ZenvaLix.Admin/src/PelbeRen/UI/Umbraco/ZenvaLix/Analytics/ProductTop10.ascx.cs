/*
 * Shows a top-10 product sales report in a repeater, optionally filtered by a product catalog
 * group chosen from a drop-down. On first load the drop-down is filled with the non-deleted groups
 * plus a leading "-" entry. Clicking the report button resolves the chosen group, runs
 * ProductTop10Query against the ProductSalesSummary repository from the object factory, and binds
 * the result to the repeater.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Transactions;
using ZenvaLix.Infrastructure;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Analytics
{
    public partial class ProductTop10 : UserControl
    {
        protected DropDownList ProductCatalogGroupDropDownList;
        protected Button ReportButton;
        protected Repeater ProductTop10Repeater;

        /// <summary>
        /// Returns null when the selected value is not an integer, such as the "NULL" placeholder
        /// added by Bind; a value of "7" gives 7.
        /// </summary>
        protected int? ProductCatalogGroupId
        {
            get
            {
                int id;
                if (int.TryParse(ProductCatalogGroupDropDownList.SelectedValue, out id))
                {
                    return id;
                }
                return null;
            }
        }
        protected void Page_init(object sender, EventArgs e)
        {
            ReportButton.Click += ReportButton_Click;

        }

        private void ReportButton_Click(object sender, EventArgs e)
        {
            ProductCatalogGroup catalog;
            // The "NULL" placeholder stands for no group, and the null catalog is passed to the
            // query as it is.
            if (ProductCatalogGroupDropDownList.SelectedValue != "NULL")
                catalog = ProductCatalogGroup.Get(Convert.ToInt32(ProductCatalogGroupDropDownList.SelectedValue));
            else
            {
                catalog = null;
            }

            IRepository<ProductSalesSummary> repository =
            ObjectFactory.Instance.Resolve<IRepository<ProductSalesSummary>>();
            ProductTop10Repeater.DataSource = repository.Select(new ProductTop10Query(catalog));
            ProductTop10Repeater.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on first load keeps the user's selection across postbacks, since
            // rebinding would reset the drop-down.
            if (!IsPostBack)
            {
                Bind();
            }

        }

        private void Bind()
        {
            ProductCatalogGroupDropDownList.DataSource = ProductCatalogGroup.Find(g => !g.Deleted);
            ProductCatalogGroupDropDownList.DataBind();
            // This is inserted after DataBind, which by default clears the items, so the
            // placeholder survives at index 0.
            ProductCatalogGroupDropDownList.Items.Insert(0, new ListItem("-", "NULL"));
        }
    }
}
