/*
 * Edits a campaign item's settings and hosts one dynamically loaded editor control per display
 * target, apply target and award. On the first request it fills the drop-downs from the registered
 * EntityUi entries, sorting each into a list by the interfaces its type implements. A new item is
 * saved at once and the browser is told to refresh the campaign tree and reload the content frame.
 * For an existing item it hooks the view's Saving and Saved events and re-creates the target and
 * award controls on every request. Saving copies the form values into the entity and sets
 * _definitionChanged, which Saved then reads to decide whether to reload the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Marketing;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing
{
	public class EditCampaignItemOverview : ViewEnabledControl<IEditCampaignItemView>
	{
		/// <summary>
		/// Supplies the culture code used to pick localized display names for the drop-down entries
		/// and panel labels.
		/// </summary>
		readonly ILocalizationContext _localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();
		/// <summary>
		/// Set by SetCampaignItemProperties during Saving and read by View_Saved later in the same
		/// request.
		/// </summary>
		private bool _definitionChanged;

		protected void Page_Load(object sender, EventArgs e)
		{
			// The drop-downs are filled only on the first request;
			// AddConfigurationForEvaluationRules appends items, so running it on every postback
			// would duplicate them.
			if (!Page.IsPostBack)
			{
				SetupDropDownLists();
				// Runs after SetupDropDownLists so that the data sources assigned there are bound.
				DataBind();
			}

			// A new item is saved immediately, and the page returns without wiring events or
			// loading targets, because the client script reloads the editor with the saved id.
			if (View.IsNew)
			{
				SaveAndRefresh();
				return;
			}

			// Handlers are attached on every request, because event subscriptions do not carry
			// over between postbacks.
			View.Saving += View_Saving;
			View.Saved += View_Saved;

			// Dynamically added controls have to be rebuilt on each request so that their postback
			// data and events are processed.
			LoadExistingTargetsAndAwards();
		}
	    
       
        protected CheckBox AllowNextCampaignItemsCheckBox;
        protected CheckBox EnabledCheckBox;
        protected HiddenField CampaignItemId;

        protected DropDownList displayTargetDropDown;
        protected Button addDisplayTargetButton;
        protected DropDownList applyTargetDropDown;
        protected Button addApplyTargetButton;
        protected DropDownList awardDropDown;
        protected Button addAwardButton;
        protected DropDownList AdvertiseTargetEvaluationRuleDropDown;
        protected DropDownList ActTargetEvaluationRuleDropDown;
        protected DropDownList CampaignItemDefinitionDropDown;

        protected UpdatePanel UpdatePanel1;
        protected PlaceHolder NewDisplayTargetPlaceHolder;
        protected UpdatePanel UpdatePanel2;
        protected PlaceHolder NewApplyTargetPlaceHolder;
        protected UpdatePanel UpdatePanel3;
        protected PlaceHolder NewAwardPlaceHolder;

        private void SaveAndRefresh()
        {
            // Form values are copied before Save, so the first save already holds the checkbox and
            // drop-down state.
            SetCampaignItemProperties(View.CampaignItem);
            View.CampaignItem.Save();
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript
            (
                JavaScriptFactory.RefreshChildrenFor(GetJavascriptSerializedObject(GetJavascriptSerializedObjectForParentCampaign(View.CampaignItem.Campaign))),
                JavaScriptFactory.ContentFrameFunction(GetRefreshUrl())
            ));
        }

        /// <summary>
        /// Builds the single-node descriptor used to refresh the parent campaign in the tree, for
        /// example nodeType "campaign" and id "12".
        /// </summary>
        private IList<Dictionary<string, string>> GetJavascriptSerializedObjectForParentCampaign(Campaign campaign)
        {
            var campaignObject = new Dictionary<string, string>();
            campaignObject.Add("nodeType", "campaign");
            campaignObject.Add("id", campaign.CampaignId.ToString());
            return new List<Dictionary<string, string>>() { campaignObject };
        }

        private string GetRefreshUrl()
        {
            // For item 42, active tab "Targets" and parent "campaign_7", this gives
            // ?id=42&currenttab=Targets&parent=campaign_7; a missing tab or parent becomes an
            // empty value.
            return string.Format("/marketing/editcampaignitem.aspx?id={0}&currenttab={1}&parent={2}", 
                View.CampaignItem.CampaignItemId, 
                Uri.EscapeDataString(Request.Form["activetab"] ?? string.Empty),
                Uri.EscapeDataString(System.Web.HttpContext.Current.Request.QueryString["parent"] ?? string.Empty));
        }

        private void View_Saved(object sender, EntityCommandEventArgs<CampaignItem> e)
        {
            
            // The editor is reloaded only when validation passed and a different definition was
            // chosen.
            if (Page.IsValid && _definitionChanged)
            {
                RefreshEditor(GetRefreshUrl());
            }
        }

        private void View_Saving(object sender, EntityCommandEventArgs<CampaignItem> e)
		{
			SetCampaignItemProperties(e.Entity);
		}

		private void SetCampaignItemProperties(CampaignItem campaignItem)
		{
			campaignItem.AllowNextCampaignItems = AllowNextCampaignItemsCheckBox.Checked;
			campaignItem.Enabled = EnabledCheckBox.Checked;
			// "1" is the "any target" entry and "0" is the "all targets" entry, as added in
			// AddConfigurationForEvaluationRules.
			campaignItem.AnyTargetAppliesAwards = ActTargetEvaluationRuleDropDown.SelectedValue == "1";
			campaignItem.AnyTargetAdvertises = AdvertiseTargetEvaluationRuleDropDown.SelectedValue == "1";
		    
            // An empty selection leaves the current definition untouched.
            if (!string.IsNullOrEmpty(CampaignItemDefinitionDropDown.SelectedValue))
            {
                var id = Convert.ToInt32(CampaignItemDefinitionDropDown.SelectedValue);
			        
                // Comparing ids first avoids reloading the same definition and raising the change
                // flag for it.
                if (campaignItem.Definition.DefinitionId != id)
                {
                    campaignItem.Definition = Definition.Get(id);
                    _definitionChanged = true;
                }
            }

		}

		private void SetupDropDownLists()
		{
			// ViewEntityUi has no equality override, so these sets compare by reference; the Type
			// checks below are what keep one entry per type.
			var displayTargetControls = new HashSet<ViewEntityUi>();
			var applyTargetControls = new HashSet<ViewEntityUi>();
			var awardControls = new HashSet<ViewEntityUi>();

			// Only definitions whose definition type is named "Campaign Item Definitions" are
			// offered.
			var displayDefinitions = Definition.Find(x => x.DefinitionType.Name == "Campaign Item Definitions").ToList();
		    
			foreach (var entityUi in EntityUi.All().OrderBy(x => x.SortOrder).ToList())
			{
				// Type.GetType returns null for a name it cannot resolve, and that case aborts
				// setup with the virtual path and type in the message.
				Type type = Type.GetType(entityUi.Type);

				if (type == null)
				{
					throw new NullReferenceException(
						string.Format("Could not find registered type '{1}' for EntityUi '{0}'.", entityUi.VirtualPathUi,
									  entityUi.Type));
				}

				// Records whether the type matched at least one of the four interfaces; a type
				// matching none stops setup with an exception.
				bool implementsTarget = false;
				foreach (var interfaceType in type.GetInterfaces())
				{
					var viewEntityUi = new ViewEntityUi()
					{
						Type = entityUi.Type,
						DisplayName = entityUi.GetDescription(_localizationContext.CurrentCultureCode).DisplayName,
					};

					if(interfaceType == typeof(IDisplayTarget))
					{
						if (!displayTargetControls.Any(x => x.Type == entityUi.Type))
						{
								displayTargetControls.Add(viewEntityUi);
								implementsTarget = true;
							}
						}

					// A type can land in several lists; for example, one that implements both
					// IDisplayTarget and IOrderLineTarget appears in both the display and the
					// apply drop-down.
					if(interfaceType == typeof(IPurchaseOrderTarget) || interfaceType == typeof(IOrderLineTarget))
						{
						// This check also stops a type that implements both IPurchaseOrderTarget
						// and IOrderLineTarget from being added twice.
						if (applyTargetControls.All(x => x.Type != entityUi.Type))
						{
								applyTargetControls.Add(viewEntityUi);
								implementsTarget = true;
							}
						}

					if(interfaceType == typeof(IAward))
					{
						if (!awardControls.Any(x => x.Type == entityUi.Type))
						{
								awardControls.Add(viewEntityUi);
								implementsTarget = true;
							}
						}
					}

				if (!implementsTarget)
				{
					throw new InvalidOperationException(
						String.Format("{0} needs to implement any of the following interfaces: {1}, {2}, {3}, or {4}",
									  type, typeof(IDisplayTarget).FullName, typeof(IPurchaseOrderTarget).FullName, typeof(IOrderLineTarget).FullName, typeof(IAward).FullName));
				}
			}
			
			CampaignItemDefinitionDropDown.DataSource = displayDefinitions;
			CampaignItemDefinitionDropDown.DataValueField = "DefinitionId";
			CampaignItemDefinitionDropDown.DataTextField = "Name";
		  
			// The current definition is preselected only if it is one of the offered definitions.
			if (displayDefinitions.Any(x => x.DefinitionId == View.CampaignItem.Definition.DefinitionId))
			{
				CampaignItemDefinitionDropDown.SelectedValue = View.CampaignItem.Definition.DefinitionId.ToString();
			}
			displayTargetDropDown.DataSource = displayTargetControls.Distinct();
			// The item value is the registered type name, which the add-button handlers pass back
			// into Type.GetType.
			displayTargetDropDown.DataValueField = "Type";
			displayTargetDropDown.DataTextField = "DisplayName";

			applyTargetDropDown.DataSource = applyTargetControls.Distinct();
			applyTargetDropDown.DataValueField = "Type";
			applyTargetDropDown.DataTextField = "DisplayName";

			awardDropDown.DataSource = awardControls.Distinct();
			awardDropDown.DataValueField = "Type";
			awardDropDown.DataTextField = "DisplayName";

			AddConfigurationForEvaluationRules();
		}

		/// <summary>
		/// Fills both evaluation-rule lists with "0" for all targets and "1" for any target,
		/// selecting the entry that matches the item's current flag.
		/// </summary>
		private void AddConfigurationForEvaluationRules()
		{
			ListItem all = new ListItem(GetLocalResourceObject("AllTargetAppliesText").ToString(), "0"); 
			ListItem oneOrMore = new ListItem(GetLocalResourceObject("AnyTargetAppliesText").ToString(), "1");

			ActTargetEvaluationRuleDropDown.Items.Add(all);
			ActTargetEvaluationRuleDropDown.Items.Add(oneOrMore);
			ActTargetEvaluationRuleDropDown.DataBind();
			ActTargetEvaluationRuleDropDown.SelectedValue = View.CampaignItem.AnyTargetAppliesAwards ? "1" : "0";

			ListItem allForDisplayTargets = new ListItem(GetLocalResourceObject("AllTargetAppliesText").ToString(), "0"); 
			ListItem oneOrMoreForDisplayTargets = new ListItem(GetLocalResourceObject("AnyTargetAppliesText").ToString(), "1");

			AdvertiseTargetEvaluationRuleDropDown.Items.Add(allForDisplayTargets);
			AdvertiseTargetEvaluationRuleDropDown.Items.Add(oneOrMoreForDisplayTargets);
			AdvertiseTargetEvaluationRuleDropDown.DataBind();
			AdvertiseTargetEvaluationRuleDropDown.SelectedValue = View.CampaignItem.AnyTargetAdvertises ? "1" : "0";	
		}

		/// <summary>
		/// Each existing target or award is passed with its runtime type, which AddControl uses to
		/// look up its EntityUi.
		/// </summary>
		private void LoadExistingTargetsAndAwards()
		{
			foreach (ITarget target in View.DisplayTargets)
			{
				AddControl(target.GetType(), target, TargetAwardType.Advertise);
			}

			foreach (var target in View.ApplyTargets)
			{
				AddControl(target.GetType(), target, TargetAwardType.Act);
			}
			foreach (var award in View.Awards)
			{
				AddControl(award.GetType(), award, TargetAwardType.Award);
			}
		}

		protected void AddDisplayButton_Click(object sender, EventArgs e)
		{
			// Passing null as the object makes AddControl create a new entity through the
			// control's New method.
			Type objectType = Type.GetType(displayTargetDropDown.SelectedValue);
			AddControl(objectType, null, TargetAwardType.Advertise);
		}

		protected void AddApplyButton_Click(object sender, EventArgs e)
		{
			Type objectType = Type.GetType(applyTargetDropDown.SelectedValue);
			AddControl(objectType, null, TargetAwardType.Act);
		}

		protected void AddAwardButton_Click(object sender, EventArgs e)
		{
			Type objectType = Type.GetType(awardDropDown.SelectedValue);
			AddControl(objectType, null, TargetAwardType.Award);
		}

		private void AddControl(Type typeOfConfigurableObject, object configurableObject, TargetAwardType typeToAdd)
		{
			// Matches the EntityUi whose Type string, with spaces removed, equals
			// "FullName,AssemblyName"; for example, "Ns.CategoryTarget, Ns.Asm" matches
			// "Ns.CategoryTarget,Ns.Asm".
			EntityUi entityUi = EntityUi.All().Where(x => x.Type.Replace(" ", "") == string.Format("{0},{1}", typeOfConfigurableObject.FullName, typeOfConfigurableObject.Assembly.GetName().Name)).SingleOrDefault();

			var controlToAdd = Page.LoadControl(entityUi.VirtualPathUi);

			// The flags are set before New is called, so a newly created target picks them up, as
			// CategoryUi.New does.
			if(controlToAdd is ITargetUi)
			{
				(controlToAdd as ITargetUi).EnabledForDisplay = typeToAdd == TargetAwardType.Advertise;
				(controlToAdd as ITargetUi).EnabledForApply = typeToAdd == TargetAwardType.Act;
			}

			// For CategoryUi, New saves the new target right away, so it has an Id for the control
			// ID below.
			if (configurableObject == null)
			{
				configurableObject = ((IConfigurable)controlToAdd).New();
			}
				
			((IConfigurable)controlToAdd).DataSource = configurableObject;

			// The ID combines the type and entity Id, for example
			// "ZenvaLix.Marketing.Targets.CategoryTarget_15"; an existing control with that ID
			// means the entity is already shown, so it is not added again.
			string id = configurableObject.GetType() + "_" + ((IEntity)configurableObject).Id;
			if (FindControl(id) != null)
				return;
			
			controlToAdd.ID = id;


			string description = entityUi.GetDescription(_localizationContext.CurrentCultureCode).DisplayName;


			if (typeToAdd == TargetAwardType.Advertise)
			{
				NewDisplayTargetPlaceHolder.Controls.Add(WrapControlInContainerPanel(controlToAdd, description));
			}
			else if (typeToAdd == TargetAwardType.Act)
			{
				NewApplyTargetPlaceHolder.Controls.Add(WrapControlInContainerPanel(controlToAdd, description));
			}
			else if (typeToAdd == TargetAwardType.Award)
			{
				NewAwardPlaceHolder.Controls.Add(WrapControlInContainerPanel(controlToAdd, description));
			}

			// Binding runs after the control is in the page tree.
			controlToAdd.DataBind();
		}

		private Control WrapControlInContainerPanel(Control control, string label)
		{
			// A Panel with GroupingText renders as a fieldset whose legend is the label.
			var panel = new Panel
			            	{
			            		CssClass = "targetAwardContainer",
			            		GroupingText = label
			            	};
		    
            panel.Controls.Add(control);
			return panel;
		}
	}

	#region Temp

	[Serializable]
	internal class ControlInfo
	{
		public string Type { get; set; }
		public string ControlType { get; set; }
		public string ControlId { get; set; }
		public string EntityUiName { get; set; }
		public string ObjectId { get; set; }
	}

	/// <summary>
	/// One drop-down entry; Type is bound as the value and DisplayName as the text.
	/// </summary>
	class ViewEntityUi
	{
		public string Type { get; set; }
		public string DisplayName { get; set; }
	}

	#endregion

}
