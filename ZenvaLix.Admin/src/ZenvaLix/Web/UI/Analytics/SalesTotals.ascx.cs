/*
 * Renders a sales totals report section whose filter strip is built in code during Page_Init. The
 * strip holds a start date, an end date, a catalog-group drop-down and a report button. First load
 * fills the drop-down with non-deleted groups plus a "-" entry and sets the range to the last
 * seven days. A click checks both dates and queries StoreSalesSummary through a
 * StoreSalesSummaryQuery for the chosen groups. It then binds the repeater and shows the panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Transactions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;
using ZenvaLix.Security.Analytics;

namespace ZenvaLix.Web.UI.Analytics
{
    public class SalesTotals : System.Web.UI.UserControl, ISection
    {
        protected HtmlGenericControl SalesStrip;
        protected Panel ReportPanel;
        protected Repeater SalesTotalRepeater;

        /// <summary>
        /// Created in field initialisers and added to SalesStrip in Page_Init on every request, so
        /// their IDs stay stable and posted values reach them.
        /// </summary>
        private DropDownList productCatalogGroupDropDownList = new DropDownList();
        private DatePicker startDatePicker = new DatePicker();
        private DatePicker endDatePicker = new DatePicker();

        public DateTime StartDate
        {
            get
            {
                // An empty picker falls back to the current time; non-empty text is parsed by
                // Convert.ToDateTime using the current culture.
                return string.IsNullOrEmpty(startDatePicker.Text) ? DateTime.Now : Convert.ToDateTime(startDatePicker.Text);
            }
            set
            {
                startDatePicker.DateTime = value;
            }
        }
        public DateTime EndDate
        {
            get
            {
                return string.IsNullOrEmpty(endDatePicker.Text) ? DateTime.Now : Convert.ToDateTime(endDatePicker.Text);
            }
            set
            {
                endDatePicker.DateTime = value;
            }
        }

        public int? ProductCatalogGroupId
        {
            get
            {
                int productCatalogGroupId;
                // Yields null for the "NULL" first item, which the click handler reads as all
                // groups.
                return int.TryParse(productCatalogGroupDropDownList.SelectedValue, out productCatalogGroupId)
                    ? productCatalogGroupId
                    : (int?)null;
            }
        }

        protected ITextSanitizer TextSanitizer
        {
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        protected void Page_Init(object sender, EventArgs eventArgs)
        {
            // IDs are set before the validators are built, because each CustomValidator takes its
            // ControlToValidate from the picker's ID.
            startDatePicker.ID = "startDate";
            endDatePicker.ID = "endDate";
            endDatePicker.CssClass = "mediumWidth endDate";
            productCatalogGroupDropDownList.ID = "productCatalogGroupDropDownList";
            productCatalogGroupDropDownList.DataTextField = "Name";
            productCatalogGroupDropDownList.DataValueField = "ProductCatalogGroupId";
            productCatalogGroupDropDownList.Style.Add("margin-left", "10px");
            productCatalogGroupDropDownList.Style.Add("min-width", "10%");
            productCatalogGroupDropDownList.Style.Add("width", "10%");

            var reportButton = new Button
            {
                ID = "ReportButton",
                Text = (string)GetLocalResourceObject("ReportButton.Text"),
                CssClass = "mediumButton"
            };
            reportButton.Style.Add("margin-left", "10px");
            reportButton.Click += ReportButton_Click;

            SalesStrip.Controls.Add(startDatePicker);
            SalesStrip.Controls.Add(GetDateTimeValidatorFor(startDatePicker));
            SalesStrip.Controls.Add(endDatePicker);
            SalesStrip.Controls.Add(GetDateTimeValidatorFor(endDatePicker));
            SalesStrip.Controls.Add(productCatalogGroupDropDownList);
            SalesStrip.Controls.Add(reportButton);
        }

        /// <summary>
        /// Builds a red "*" validator for one picker. Display Dynamic keeps it from taking space
        /// until it fails, and its server check accepts any text DateTime.TryParse can read.
        /// </summary>
        private System.Web.UI.Control GetDateTimeValidatorFor(DatePicker datePicker)
        {
            var validator = new CustomValidator
            {
                ControlToValidate = datePicker.ID,
                Text = "*",
                Display = ValidatorDisplay.Dynamic,
                ForeColor = Color.Red,
                ErrorMessage = GetLocalResourceObject("DateTimeError").ToString()
            };
            validator.ServerValidate += validator_ServerValidate;
            return validator;
        }

        void validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var success = DateTime.TryParse(args.Value, out _);
            args.IsValid = success;
        }

        private void ReportButton_Click(object sender, EventArgs e)
        {
            // The button triggers the validators before Click, so a bad date stops here; empty
            // pickers are not checked and fall back to now in the getters.
            if (!Page.IsValid)
                return;

            var repo = ObjectFactory.Instance.Resolve<IRepository<StoreSalesSummary>>();
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            var groups = new List<ProductCatalogGroup>();
            // With no group chosen, every group from the security service is used, including any
            // that the drop-down hid as deleted.
            if (!ProductCatalogGroupId.HasValue)
                groups.AddRange(securityService.GetProductCatalogGroups().ToList());
            else
            {
                var id = Convert.ToInt32(ProductCatalogGroupId);
                groups.Add(ProductCatalogGroup.Get(id));
            }

            ReportPanel.Visible = true;

            SalesTotalRepeater.DataSource = repo.Select(new StoreSalesSummaryQuery(StartDate, EndDate, groups));
            SalesTotalRepeater.DataBind();
            // Writing each date back through its setter puts the parsed value into the picker, so
            // a blank picker now shows the time the report used.
            StartDate = StartDate;
            EndDate = EndDate;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
                Bind();
        }

        private void Bind()
        {
            var groups =
                ObjectFactory.Instance.Resolve<ISecurityService>()
                .GetProductCatalogGroups().Where(g => !g.Deleted)
                .ToList();

            productCatalogGroupDropDownList.DataSource = groups;
            productCatalogGroupDropDownList.DataBind();
            productCatalogGroupDropDownList.Items.Insert(0, new ListItem("-", "NULL"));

            // The default range runs from now minus 7 × 24 hours up to now.
            StartDate = DateTime.Now.Subtract(new TimeSpan(7, 0, 0, 0));
            EndDate = DateTime.Now;
        }

        protected string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }

        public IList<ICommand> GetCommands() { return null; }

        public bool Show { get { return true; } }
    }
}
