/*
 * Edits a product catalog's base settings: its definition, its price group, whether prices show
 * including VAT, its allowed price groups and the properties its definition supplies. Page_Init
 * builds a property-list control inside a panel, and Page_Load subscribes to the view's Saving and
 * Saved events and, on first load only, binds data and preselects the definition. On Saving, the
 * control values are copied onto the catalog entity and the property list is rebuilt for the
 * chosen definition. On Saved, the allowed-price-group checkboxes are rebound. A license validator
 * limits the creation of new catalogs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Web.UI.Controls;
using ZenvaLix.Web.UI.ZenvaLix.Controls;
using ControlsPropertyList = ZenvaLix.Web.UI.Controls.PropertyList;

namespace ZenvaLix.Web.UI.Catalog
{
	public class EditProductCatalogBaseProperties : ViewEnabledControl<IEditProductCatalogView>
	{
		#region Fields

		protected Localize Localize1;
		protected DropDownList DefinitionDropDown;
		protected Localize Localize2;
		protected DropDownList PriceGroupDropDown;
		protected CustomValidator LicenseValidator;
		protected Localize Localize3;
		protected CheckBox ShowPriceInclVatCheckBox;
		protected Localize Localize4;
		protected CheckBoxList AllowedPriceGroupsCheckBoxList;
		protected Panel DefinitionPropertiesPanel;
		protected AuditInformation ValidationSummary2;

		/// <summary>
		/// Resolved when the control is constructed; View_Saving uses it to load the definition
		/// picked in DefinitionDropDown.
		/// </summary>
		private readonly IRepository<Definition> _definitionRepository = ObjectFactory.Instance.Resolve<IRepository<Definition>>();

		#endregion
		#region Public Properties

        protected IEnumerable<Definition> Definitions
		{
			get { return View.Definitions; }
		}

		#endregion

		#region Event Handlers

		protected void Page_Init(Object sender, EventArgs e)
		{
			// Building the dynamic list during Init, under the fixed ID "DefinitionProperties",
			// lets it receive posted values; View_Saving later finds it by that ID.
			CreateDefinitionPropertyList();
			AllowedPriceGroupsCheckBoxList.PreRender += new EventHandler(AllowedPriceGroupsCheckBoxList_PreRender);
		}

		protected void Page_Load(Object sender, EventArgs e)
		{
			// Attached on every request, postbacks included, so a save raised by a postback
			// reaches View_Saving.
			View.Saving += View_Saving;
			View.Saved += View_Saved;

			LicenseValidator.ErrorMessage = (string)GetGlobalResourceObject("Admin", "LicenseMessage");
			if (!Page.IsPostBack)
			{
				// Binding only on first load keeps postbacks from overwriting the user's
				// selections.
				DataBind();

				if (View.Catalog.Definition != null)
				{
					// Runs after DataBind because the dropdown has no items to select until it is
					// bound.
					DefinitionDropDown.SelectedValue = View.Catalog.Definition.DefinitionId.ToString();
				}
			}
		}

		#endregion

		#region View Eventhandlers

		private void CreateDefinitionPropertyList()
		{
		    var definitionProperties = new ControlsPropertyList(View.PropertiesToBlackList);
			if (View.Catalog.Definition != null)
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
			// With no definition, the list is empty and the panel is hidden.
			DefinitionPropertiesPanel.Visible = View.Catalog.Definition != null;
		}

		private List<IProperty> GetPropertiesFromDefinition()
		{
			if (View.Catalog.Definition == null)
				return new List<IProperty>();

			return View.Catalog.GetProperties().ToList();
		}

		private void View_Saved(object sender, EntityCommandEventArgs<ProductCatalog> e)
		{
			AllowedPriceGroupsCheckBoxList.DataSource = View.PriceGroups;
			AllowedPriceGroupsCheckBoxList.DataBind();
		}

		private void View_Saving(object sender, EntityCommandEventArgs<ProductCatalog> e)
		{
			// When validation failed, nothing from the form is copied onto the entity.
			if (!View.IsValid)
				return;

			var definitionId = 0;
			// A non-numeric selection, such as an empty value, leaves the current definition
			// unchanged.
			if (Int32.TryParse(DefinitionDropDown.SelectedValue, out definitionId))
			{
				View.Catalog.Definition = _definitionRepository.Get(definitionId);
			}

			var propertyList = FindControl("DefinitionProperties") as ControlsPropertyList;
			propertyList.UpdateProperties();

			// An empty selection, or an id that finds no price group, leaves the entity's price
			// group as it was.
			if (!string.IsNullOrEmpty(PriceGroupDropDown.SelectedValue))
			{
				var selectedPriceGroup = PriceGroup.Get(int.Parse(PriceGroupDropDown.SelectedValue));
				if (selectedPriceGroup != null)
				{
					e.Entity.UpdatePriceGroup(selectedPriceGroup);
				}
			}
			e.Entity.ShowPricesIncludingVAT = ShowPriceInclVatCheckBox.Checked;

			// A new catalog takes its group from the ProductCatalogGroupId in the query string.
			if (QueryString.Common.IsNew)
			{
				e.Entity.ProductCatalogGroup = ProductCatalogGroup.Get(QueryString.Catalog.ProductCatalogGroupId);
			}

			// Setup allowed pricegroups
			foreach (ListItem item in AllowedPriceGroupsCheckBoxList.Items)
			{
				// Single needs exactly one price group whose id string equals the item value; zero
				// or several matches throw.
				PriceGroup priceGroup = View.PriceGroups.Single(x => x.PriceGroupId.ToString() == item.Value);
				if (item.Selected)
				{
					e.Entity.AllowedPriceGroups.Add(priceGroup);
				}
				else
				{
					e.Entity.RemoveAllowedPriceGroup(priceGroup);
				}
			}

            // Rebuilt so the panel matches the definition just chosen, for example becoming
            // visible when a definition is first picked.
            CreateDefinitionPropertyList();

		    if (View.IsNew)
		    {
                // A new catalog reopens in the edit page under its new id, on tab 0.
                RefreshEditor(string.Format("/catalog/editproductcatalog.aspx?id={0}&currenttab=0", e.Entity.ProductCatalogId));
		    }
		}

        protected void PriceGroup_DataBound(object sender, EventArgs e)
        {
			// The Any check stops SelectedValue from being set to an id missing from the list,
			// which would throw.
			if (View.Catalog.PriceGroup != null && PriceGroupDropDown.Items.Cast<ListItem>().Any(x => x.Value == View.Catalog.PriceGroup.PriceGroupId.ToString()))
            {
                PriceGroupDropDown.SelectedValue = View.Catalog.PriceGroup.PriceGroupId.ToString();
            }
        }

		protected void Inventory_DataBound(object sender, EventArgs e)
		{
		}

        protected virtual void AllowedPriceGroupsCheckBoxList_PreRender(object sender, EventArgs e)
        {
            foreach (ListItem item in AllowedPriceGroupsCheckBoxList.Items)
            {
                item.Text = TextSanitizer.SanitizeOutput(item.Text);
            }
        }

        protected void LicenseCheckValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            if (View.IsNew)
            {
                // Only creation is license-checked.
                args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductCatalog));
                return;
            }

            // Any catalog can be updated
            args.IsValid = true;
        }

        protected void AllowedPriceGroupsCheckBoxList_DataBound(object sender, EventArgs e)
        {
            foreach (ListItem item in AllowedPriceGroupsCheckBoxList.Items)
            {
                // An item is checked exactly when the catalog's allowed price groups contain its
                // id.
                item.Selected = View.Catalog.AllowedPriceGroups.Any(x => x.PriceGroupId.ToString() == item.Value);
            }
        }
		#endregion
	}
}
