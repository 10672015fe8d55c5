/*
 * Edits a product catalog group: its name, description, currency, email profile, domain, order
 * number series, review approval and member settings. Lazy properties fetch domains, order number
 * series, member groups and member types once per control instance. Page_Load adds blank or "None"
 * entries to the drop-downs. On the first load of an existing group, it also preselects the stored
 * values. The Saving handler copies the inputs back, and optional ids become null when the
 * selection is not an integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
  using global::ZenvaLix.Presentation.Web;

  public class EditProductCatalogGroup1 : ViewEnabledControl<IEditProductCatalogGroupView>
  {
    /// <summary>
    /// Caches filled on first access by the matching properties below.
    /// </summary>
    private IEnumerable<Domain> _domains;
    private IList<OrderNumberSerie> _orderNumbersSeries;
    private umbraco.cms.businesslogic.member.MemberGroup[] _memberGroups;
    private umbraco.cms.businesslogic.member.MemberType[] _memberTypes;

    protected TextBox NameTextBox;
    protected DropDownList DomainDropDown;
    protected TextBox DescriptionTextBox;
    protected DropDownList CurrencyDropDownList;
    protected DropDownList EmailProfileDropDownList;
    protected DropDownList OrderNumberDropDown;
    protected CheckBox ProductReviewsRequireApproval;
    protected CheckBox CreateCustomersAsMembers;
    protected DropDownList MemberGroupDropDown;
    protected DropDownList MemberTypeDropDown;

		protected IEnumerable<Domain> Domains
    {
      get
			{
        if(_domains == null)
        {
          // Builds a new ContentService only when the domains are first needed.
          ContentService contentService = new ContentService();
          _domains = contentService.GetDomains();
         }
			  return _domains;

			}
    }

    protected IList<OrderNumberSerie> OrderNumberSeries
    {
      get
			{
			    if (_orderNumbersSeries == null)
			        _orderNumbersSeries = OrderNumberSerie.All().ToList();
			    return _orderNumbersSeries;
			}
    }

    protected umbraco.cms.businesslogic.member.MemberGroup[] MemberGroups
    {
			get
			{
				if(_memberGroups == null)
					_memberGroups = umbraco.cms.businesslogic.member.MemberGroup.GetAll;
				return _memberGroups;
			}
    }

		protected umbraco.cms.businesslogic.member.MemberType[] MemberTypes
		{
			get
			{
				if(_memberTypes == null)
					_memberTypes = umbraco.cms.businesslogic.member.MemberType.GetAll;
				return _memberTypes;
			}
		}

    protected void Page_Load(object sender, EventArgs e)
    {
        View.Saving += View_Saving;

      // Inserted at index 0 on every load, ahead of the other items. Its empty value fails
      // TryParse on save, which stores a null domain.
      DomainDropDown.Items.Insert(0, new ListItem((string) GetLocalResourceObject("EmptyDomain"), string.Empty));
			// "-1" does parse as an integer, so choosing None stores -1, not null. For example,
			// TryParse("-1") succeeds and UmbracoMemberGroupId becomes -1.
			MemberGroupDropDown.Items.Insert(0,new ListItem("None","-1"));
			MemberTypeDropDown.Items.Insert(0,new ListItem("None","-1"));

      // Runs only on the first request, so selections the user changed are not overwritten on
      // postback.
      if (!Page.IsPostBack)
      {
        // Id above 0 marks an existing group; a new group keeps the default selections.
        if (View.ProductCatalogGroup.Id > 0)
        {
          CurrencyDropDownList.SelectedValue = View.ProductCatalogGroup.CurrencyId.ToString();
          EmailProfileDropDownList.SelectedValue = View.ProductCatalogGroup.EmailProfileId.ToString();
          // A null domain id selects the empty entry inserted above.
          DomainDropDown.SelectedValue = View.ProductCatalogGroup.UmbracoDomainId.HasValue ? View.ProductCatalogGroup.UmbracoDomainId.ToString() : string.Empty;
          OrderNumberDropDown.SelectedValue = View.ProductCatalogGroup.OrderNumberId.HasValue ? View.ProductCatalogGroup.OrderNumberId.Value.ToString() : string.Empty;
          // A null member group id maps to an empty string, not to the "-1" value of the None
          // entry.
          MemberGroupDropDown.SelectedValue = View.ProductCatalogGroup.UmbracoMemberGroupId.HasValue ? View.ProductCatalogGroup.UmbracoMemberGroupId.Value.ToString() : string.Empty;
          MemberTypeDropDown.SelectedValue = View.ProductCatalogGroup.UmbracoMemberTypeId.HasValue ? View.ProductCatalogGroup.UmbracoMemberTypeId.Value.ToString() : string.Empty;
        }
      }
    }

    private void View_Saving(object sender, EntityCommandEventArgs<ProductCatalogGroup> e)
    {
	        // When the view reports invalid input, the method returns before changing any property
	        // of the group.
	        if (!View.IsValid)
	            return;
	        View.ProductCatalogGroup.Name = NameTextBox.Text;
	        View.ProductCatalogGroup.Description = DescriptionTextBox.Text;
	        // int.Parse runs inside the lookup, so a selected value that is not numeric throws a
	        // FormatException. An id with no match gives a null currency.
	        View.ProductCatalogGroup.Currency = Currency.SingleOrDefault(x => x.CurrencyId == int.Parse(CurrencyDropDownList.SelectedValue));
	        View.ProductCatalogGroup.EmailProfile = EmailProfile.SingleOrDefault(x => x.EmailProfileId == int.Parse(EmailProfileDropDownList.SelectedValue));
	        View.ProductCatalogGroup.CreateCustomersAsUmbracoMembers = CreateCustomersAsMembers.Checked;
	        View.ProductCatalogGroup.ProductReviewsRequireApproval = ProductReviewsRequireApproval.Checked;

	        int domainId;
	        // The empty domain entry fails to parse and clears the domain id.
	        if (int.TryParse(DomainDropDown.SelectedValue, out domainId))
	            View.ProductCatalogGroup.UmbracoDomainId = domainId;
	        else
	            View.ProductCatalogGroup.UmbracoDomainId = null;

	        int orderNumberId;
            // Assigns the series entity found by id; an empty selection clears it, and an id with
            // no match also gives null.
            if (int.TryParse(OrderNumberDropDown.SelectedValue, out orderNumberId))
                View.ProductCatalogGroup.OrderNumberSerie = OrderNumberSerie.SingleOrDefault(x => x.OrderNumberId == orderNumberId);
	        else
	            View.ProductCatalogGroup.OrderNumberSerie = null;

	        int memberGroupId;
	        if (int.TryParse(MemberGroupDropDown.SelectedValue, out memberGroupId))
	            View.ProductCatalogGroup.UmbracoMemberGroupId = memberGroupId;
	        else
	            View.ProductCatalogGroup.UmbracoMemberGroupId = null;

	        int memberTypeId;
	        // The member type follows the same rule as the member group: "-1" is stored as -1, and
	        // only text that is not an integer gives null.
	        if (int.TryParse(MemberTypeDropDown.SelectedValue, out memberTypeId))
	            View.ProductCatalogGroup.UmbracoMemberTypeId = memberTypeId;
	        else
	            View.ProductCatalogGroup.UmbracoMemberTypeId = null;
	    }
	}
}
