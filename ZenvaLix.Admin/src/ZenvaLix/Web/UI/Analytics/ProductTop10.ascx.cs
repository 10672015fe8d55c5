/*
 * Shows a top-ten product sales report, either for one product catalog group or for every group
 * the security service returns. On first load the drop-down is filled from those groups, with a
 * leading "-" item whose value is "NULL". The click handler, wired in Page_Init, turns the
 * selection into a group list and runs a ProductTop10Query through the ProductSalesSummary
 * repository. It then binds the result to the repeater and reveals the report panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Transactions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Analytics;

namespace ZenvaLix.Web.UI.Analytics
{
	public class ProductTop10 : System.Web.UI.UserControl
	{
		private readonly ISecurityService _securityService;
	    private readonly IRepository<ProductSalesSummary> _repo;

		protected DropDownList ProductCatalogGroupDropDownList;
		protected Button ReportButton;
		protected Panel ReportPanel;
		protected Repeater ProductTop10Repeater;

	    protected ITextSanitizer TextSanitizer
		{
			get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
		}

		public ProductTop10()
		{
            _securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            _repo = ObjectFactory.Instance.Resolve<IRepository<ProductSalesSummary>>();
		}

		protected int? ProductCatalogGroupId
		{
			get
			{
				int productCatalogGroupId;
				// Returns null for the "NULL" placeholder or for any value that is not an integer.
				return int.TryParse(ProductCatalogGroupDropDownList.SelectedValue, out productCatalogGroupId)
					? productCatalogGroupId
					: (int?)null;
			}
		}

		protected void Page_Init(object sender, EventArgs e)
		{
			ReportButton.Click += ReportButton_Click;
		}

		private void ReportButton_Click(object sender, EventArgs e)
		{
			var groups = new List<ProductCatalogGroup>();

			// The "-" item inserted in Bind means no group was chosen, so the report covers all
			// groups.
			if (ProductCatalogGroupDropDownList.SelectedValue == "NULL")
				groups = _securityService.GetProductCatalogGroups().ToList();
			else
				groups.Add(ProductCatalogGroup.Get(Convert.ToInt32(ProductCatalogGroupDropDownList.SelectedValue)));

			ProductTop10Repeater.DataSource = _repo.Select(new ProductTop10Query(groups));
			ProductTop10Repeater.DataBind();

			ReportPanel.Visible = true;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
				Bind();
		}

		private void Bind()
		{
			ProductCatalogGroupDropDownList.DataSource = _securityService.GetProductCatalogGroups().ToList();
			ProductCatalogGroupDropDownList.DataBind();

			// Inserted after DataBind so that it ends up first in the list.
			ProductCatalogGroupDropDownList.Items.Insert(0, new ListItem("-", "NULL"));
		}

		protected string SanitizeOutput(string text)
		{
			return TextSanitizer.SanitizeOutput(text);
		}
	}
}
