/*
 * Builds a store sales summary report for a date range, with an optional filter by product catalog
 * group. On the first load it fills the group drop-down with the groups that are not deleted, puts
 * a "-" entry at the top, and sets the start date to seven days back. Page_Init wires the report
 * button. The click handler resolves a StoreSalesSummary repository, runs a StoreSalesSummaryQuery
 * with the picker dates and the chosen group, and binds the result to the repeater.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using ZenvaLix.EntitiesV2;
using System.Linq.Expressions;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Analytics
{
    using global::ZenvaLix.EntitiesV2.Queries.Transactions;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Presentation.Web.Umbraco;
    using global::ZenvaLix.Umbraco.UI;

    public class SalesTotals : UserControl, IHasTabPage
    {
        public UmbracoDatePicker StartDatePicker;
        public UmbracoDatePicker EndDatePicker;
        protected System.Web.UI.WebControls.DropDownList productCatalogGroupDropDownList;
        protected System.Web.UI.WebControls.Button ReportButton;
        protected System.Web.UI.WebControls.Repeater SalesTotalRepeater;

        public DateTime StartDate 
        {
            get
            {
                // An empty picker counts as the current moment, so an empty end date reports up to
                // now. Non-empty text is parsed with Convert.ToDateTime and the current culture,
                // and text that cannot be parsed throws a FormatException.
                if(string.IsNullOrEmpty(StartDatePicker.Text))
                    return DateTime.Now;
                return Convert.ToDateTime(StartDatePicker.Text);
            }
            set
            {
                StartDatePicker.DateTime = value;
            }
        }
        public DateTime EndDate
        {
            get
            {
                if (string.IsNullOrEmpty(EndDatePicker.Text))
                    return DateTime.Now;
                return Convert.ToDateTime(EndDatePicker.Text);
            }
            set
            {
                EndDatePicker.DateTime = value;
            }
        }

        public int? ProductCatalogGroupId
        {
            get
            {
                int result;
                // The leading "-" entry has the value "NULL", which fails TryParse, so it gives
                // null and the report has no group filter.
                if (int.TryParse(productCatalogGroupDropDownList.SelectedValue, out result))
                    return result;
                return null;
            }
        }

        protected void Page_Init(object sender, EventArgs eventArgs)
        {
            ReportButton.Click += new EventHandler(ReportButton_Click);
        }

        private void ReportButton_Click(object sender, EventArgs e)
        {
            IRepository<StoreSalesSummary> repository = ObjectFactory.Instance.Resolve<IRepository<StoreSalesSummary>>();

            // A lifted comparison on the nullable id: null > 0 is false, so a null id, a zero id
            // or a negative id all give a null group.
            ProductCatalogGroup productCatalogGroup = (ProductCatalogGroupId) > 0 ? ProductCatalogGroup.Get(ProductCatalogGroupId) : null;

            SalesTotalRepeater.DataSource = repository.Select(new StoreSalesSummaryQuery(StartDate, EndDate, productCatalogGroup));
            SalesTotalRepeater.DataBind();

            // Writes the parsed dates back into the pickers, so they show the dates the report
            // used. For example, an empty end picker now shows the current time.
            StartDate = StartDate;
            EndDate = EndDate;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }

        private void Bind()
        {
            productCatalogGroupDropDownList.DataSource = ProductCatalogGroup.Find(g => !g.Deleted);
            productCatalogGroupDropDownList.DataBind();
            // The entry is inserted after DataBind because binding would otherwise replace it.
            productCatalogGroupDropDownList.Items.Insert(0, new System.Web.UI.WebControls.ListItem("-", "NULL"));
            // Only the start date is preset. The end picker stays empty and resolves to now.
            StartDate = DateTime.Now.Subtract(new TimeSpan(7, 0, 0, 0));
        }

        public void InitializeTabPage(umbraco.uicontrols.TabPage tabPage)
        {
        }

        public bool ShowTab
        {
            get { return true; }
        }
    }
}
