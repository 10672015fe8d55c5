/*
 * Edits a product catalog group: its description, currency, email profile, domain, definition,
 * order number series, member group and type, review-approval and customer-membership flags, and
 * the properties its definition supplies. It uses the same pattern as the catalog editors: a
 * property list built in Init, handlers attached in Load, and form values copied onto the group
 * during Saving. Saving also works out whether the old and new definitions differ in having any
 * multilingual, non-deleted field. When they do, Saved reloads the editor page on the tab that was
 * active, presumably so the language-dependent sections can be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Web.UI.Controls;
using ZenvaLix.Web.UI.ZenvaLix.Controls;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Content;
using ZenvaLix.Security;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
    public class EditProductCatalogGroup1 : ViewEnabledControl<IEditProductCatalogGroupView>
    {

        #region Fields

		protected ValidationSummaryDisplay Audit;
		protected DropDownList DefinitionDropDown;
		protected DropDownList DomainDropDown;
		protected TextBox DescriptionTextBox;
		protected DropDownList CurrencyDropDownList;
		protected DropDownList EmailProfileDropDownList;
		protected DropDownList OrderNumberDropDown;
		protected CheckBox ProductReviewsRequireApproval;
		protected CheckBox CreateCustomersAsMembers;
		protected DropDownList MemberGroupDropDown;
		protected DropDownList MemberTypeDropDown;
		protected Panel DefinitionPropertiesPanel;
		protected AuditInformation ValidationSummary2;

		private readonly IRepository<Definition> _definitionRepository = ObjectFactory.Instance.Resolve<IRepository<Definition>>();
		private readonly IRepository<EmailProfile> _emailProfileRepository = ObjectFactory.Instance.Resolve<IRepository<EmailProfile>>();
		private readonly IRepository<Currency> _currencyRepository = ObjectFactory.Instance.Resolve<IRepository<Currency>>();
        /// <summary>
        /// Set in View_Saving and read in View_Saved during the same request; it stays false unless
        /// the definition changed.
        /// </summary>
        private bool _changedMultilingualConfiguration;

        #endregion

        #region Public Properties

        protected IEnumerable<Domain> Domains
        {
            get { return View.Domains; }
        }

        protected IEnumerable<Definition> Definitions
        {
            get { return View.Definitions; }
        }

        protected IList<OrderNumberSerie> OrderNumberSeries
        {
            get { return View.OrderNumberSeries; }
        }

        protected IList<MemberGroup> MemberGroups
        {
            get { return View.MemberGroups; }
        }

        protected IList<MemberType> MemberTypes
        {
            get { return View.MemberTypes; }
        }

        #endregion

        #region Event Handlers

		protected void Page_Init(Object sender, EventArgs e)
		{
			CreateDefinitionPropertyList();
		}

		protected void Page_Load(Object sender, EventArgs e)
		{
			View.Saving += View_Saving;
			View.Saved += View_Saved;

			if (!Page.IsPostBack)
			{
				DataBind();

				// Inserted after DataBind, at index 0 with an empty value, so a group whose
				// DomainId is null selects this entry.
				DomainDropDown.Items.Insert(0, new ListItem((string) GetLocalResourceObject("EmptyDomain"), string.Empty));

				// "None" entries carry the value "-1", which View_Saving stores as the member
				// group or type id.
				MemberGroupDropDown.Items.Insert(0, new ListItem("None", "-1"));
				MemberTypeDropDown.Items.Insert(0, new ListItem("None", "-1"));

				// An Id above zero marks an existing group; a new group keeps the dropdown
				// defaults.
				if(View.ProductCatalogGroup.Id > 0)
				{
					// Existing groups must have Currency and EmailProfile set, because both are
					// read here without a null check.
					CurrencyDropDownList.SelectedValue = View.ProductCatalogGroup.Currency.CurrencyId.ToString();
					EmailProfileDropDownList.SelectedValue = View.ProductCatalogGroup.EmailProfile.EmailProfileId.ToString();
					DomainDropDown.SelectedValue = View.ProductCatalogGroup.DomainId ?? string.Empty;
					// A group without an order number series selects the empty value.
					OrderNumberDropDown.SelectedValue = View.ProductCatalogGroup.OrderNumberSerie != null 
					                                   	? View.ProductCatalogGroup.OrderNumberSerie.OrderNumberId.ToString() : 
					                                   	string.Empty;
					MemberGroupDropDown.SelectedValue = View.ProductCatalogGroup.MemberGroupId ?? string.Empty;
					MemberTypeDropDown.SelectedValue = View.ProductCatalogGroup.MemberTypeId ?? string.Empty;

					if(View.ProductCatalogGroup.Definition != null)
					{
						DefinitionDropDown.SelectedValue = View.ProductCatalogGroup.Definition.DefinitionId.ToString();
					}
				}
			}
		}

		private void View_Saved(object sender, EntityCommandEventArgs<ProductCatalogGroup> e)
		{
            if (_changedMultilingualConfiguration)
            {
                // Reopens the group by its query-string id on the tab named by the posted
                // "activetab" field.
                var redirectUrl = String.Format("/catalog/EditProductCatalogGroup.aspx?id={0}&currenttab={1}&redirect=fromBackend", QueryString.Common.Id, Request.Form["activetab"]);
                RefreshEditor(redirectUrl);
            }
  		}

	    public void CreateDefinitionPropertyList()
	    {
		    var definitionProperties = new PropertyList(View.PropertiesToBlackList);

			if (View.ProductCatalogGroup.Definition != null)
			{
				definitionProperties.Properties = GetPropertiesFromDefinition();
			}
			else
			{
				definitionProperties.Properties = new List<IProperty>();
			}
			definitionProperties.ID = "DefinitionProperties";

			DefinitionPropertiesPanel.Controls.Clear();
			DefinitionPropertiesPanel.Controls.Add(definitionProperties);
			DefinitionPropertiesPanel.Visible = View.ProductCatalogGroup.Definition != null;
	    }

		private List<IProperty> GetPropertiesFromDefinition()
		{
			// Has no null check of its own; CreateDefinitionPropertyList calls it only when a
			// definition is set.
			return View.ProductCatalogGroup.GetProperties().ToList();
		}

		#endregion

		#region View Eventhandlers

		private void View_Saving(object sender, EntityCommandEventArgs<ProductCatalogGroup> e)
		{
			if (!View.IsValid)
			{
				return;
			}

			View.ProductCatalogGroup.Description = TextSanitizer.SanitizeInput(DescriptionTextBox.Text);
			// Currency and email profile selections must post integer ids, because int.Parse
			// throws on anything else.
			View.ProductCatalogGroup.Currency = _currencyRepository.Get(int.Parse(TextSanitizer.SanitizeInput(CurrencyDropDownList.SelectedValue)));
			View.ProductCatalogGroup.EmailProfile = _emailProfileRepository.Get(int.Parse(TextSanitizer.SanitizeInput(EmailProfileDropDownList.SelectedValue)));
			View.ProductCatalogGroup.CreateCustomersAsMembers = CreateCustomersAsMembers.Checked;
            View.ProductCatalogGroup.ProductReviewsRequireApproval = ProductReviewsRequireApproval.Checked;
            
            bool previousDefinitionIsMultilingual = false;
	        var previousDefinition = View.ProductCatalogGroup.Definition;
            if (previousDefinition != null)
            {
                // A definition counts as multilingual when at least one of its fields is
                // Multilingual and not Deleted.
                previousDefinitionIsMultilingual = previousDefinition.DefinitionFields.Any(x => x.Multilingual && !x.Deleted);
            }

	        var selectedDefinitionId = 0;
			if (Int32.TryParse(DefinitionDropDown.SelectedValue, out selectedDefinitionId))
			{
				// An id that matches no definition sets Definition to null, while an unparseable
				// value leaves it unchanged.
				View.ProductCatalogGroup.Definition = _definitionRepository.Select(x => x.DefinitionId == selectedDefinitionId).FirstOrDefault();
			}

            var currentDefinition = View.ProductCatalogGroup.Definition;
		    // Example: the old definition has one live multilingual field and the new one has
		    // none, which gives true != false, so the flag becomes true and Saved reloads the
		    // page. Keeping the same definition skips this block.
		    if (currentDefinition != previousDefinition)
		    {
		        var currentDefinitionIsMultilingual = false;
		        if (currentDefinition != null)
		        {
		            currentDefinitionIsMultilingual = currentDefinition.DefinitionFields.Any(x => x.Multilingual && !x.Deleted);
		        }

		        _changedMultilingualConfiguration = currentDefinitionIsMultilingual != previousDefinitionIsMultilingual;
		    }
            
			View.ProductCatalogGroup.DomainId = TextSanitizer.SanitizeInput(DomainDropDown.SelectedValue);

			var propertyList = FindControl("DefinitionProperties") as PropertyList;
			propertyList.UpdateProperties();
			if (View.ProductCatalogGroup.Definition != null)
			{
				// Runs only when the group has a definition, right after the same list has already
				// been updated above.
				SaveProperties(propertyList, View.ProductCatalogGroup.Guid);	
			}
			int orderNumberSerieId;
			// A non-integer selection, such as an empty value, clears the order number series.
			if(Int32.TryParse(OrderNumberDropDown.SelectedValue, out orderNumberSerieId))
			{
				View.ProductCatalogGroup.OrderNumberSerie = OrderNumberSerie.Get(orderNumberSerieId);				
			}
			else
			{
				View.ProductCatalogGroup.OrderNumberSerie = null;
			}
			View.ProductCatalogGroup.MemberGroupId = TextSanitizer.SanitizeInput(MemberGroupDropDown.SelectedValue);
			View.ProductCatalogGroup.MemberTypeId = TextSanitizer.SanitizeInput(MemberTypeDropDown.SelectedValue);
		    
            // Rebuilt so the property panel follows the definition that was just chosen.
            CreateDefinitionPropertyList();
		}

		void SaveProperties(PropertyList propertyList, Guid entityGuid)
		{
			// Save properties
			propertyList.UpdateProperties();
		}

		protected void LicenseCheckValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			if (View.IsNew)
			{
				// Only new groups are checked against the license, and existing ones always pass.
				args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductCatalogGroup));
				return;
			}

			// Any catalog groups can be updated
			args.IsValid = true;
		}
		#endregion
												  
    }
    
}
