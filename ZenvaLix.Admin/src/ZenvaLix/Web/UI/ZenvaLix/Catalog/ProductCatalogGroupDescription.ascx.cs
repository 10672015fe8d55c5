/*
 * Builds an editor for the culture-specific properties of the view's product catalog group and
 * writes the edits back when the view saves. OnInit fills PropertyPanel with a PropertyList
 * holding the group's properties for CultureCode. Page_Load subscribes to the view's Saving and
 * Saved events: Saving pushes the edited values into the properties when the view is valid, and
 * Saved rebuilds the list. Show offers the section only with language permission and a definition
 * that has a multilingual, non-deleted field rendered in the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.ZenvaLix.Catalog
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	public partial class EditProductCatalogGroupDescription : ViewEnabledControl<IEditProductCatalogGroupView>, IMultiLingual, ISection
    {
		protected void Page_Load(object sender, EventArgs e)
		{
			this.View.Saving += View_Saving;
			this.View.Saved += View_Saved;
		}

        public string CultureCode { get; set; }

        public IList<ICommand> GetCommands()
        {
            return null;
        }

        public bool Show
        {
            get
            {
                // The Definition null test comes before DefinitionFields is read, so a group
                // without a definition hides the section instead of throwing.
                return
                    ObjectFactory.Instance.Resolve<ISecurityService>().HasLanguagePermission(CultureCode, this.View.ProductCatalogGroup)
                    && this.View.ProductCatalogGroup.Definition != null
                    && this.View.ProductCatalogGroup.Definition.DefinitionFields.Any(x => x.Multilingual && !x.Deleted && x.RenderInEditor);
            }
        }

	    protected override void OnInit(EventArgs e)
		{	
			base.OnInit(e);
			this.AddPropertiesToPanel();
		}

		protected virtual void AddPropertiesToPanel()
		{
			PropertyList propertyList = new PropertyList();
            propertyList.Properties = this.GetEditorFieldsForMultiLingual().ToList();
			propertyList.ID = "PropertyList";
			// Clearing first stops the rebuild after Saved from adding a second PropertyList with
			// the same ID.
			this.PropertyPanel.Controls.Clear();
			this.PropertyPanel.Controls.Add(propertyList);
			// If the culture yields no properties, the panel is hidden and nothing is rendered.
			this.PropertyPanel.Visible = propertyList.Properties.Any();
		}

		private void View_Saving(object sender, EntityCommandEventArgs<ProductCatalogGroup> e)
		{
			if (this.View.IsValid)
			{
				// The lookup relies on the fixed ID "PropertyList" set in AddPropertiesToPanel, so
				// the two must stay in step.
				PropertyList propertyList = this.FindControl("PropertyList") as PropertyList;
                propertyList.UpdateProperties();
			}
		}

        private void View_Saved(object sender, EntityCommandEventArgs<ProductCatalogGroup> e)
        {
            // Rebuilding after the save makes the editors show the stored values.
            this.AddPropertiesToPanel();
        }

        private IList<IProperty> GetEditorFieldsForMultiLingual()
        {
            return this.View.ProductCatalogGroup.GetProperties(this.CultureCode).ToList();
        }
	}
}
