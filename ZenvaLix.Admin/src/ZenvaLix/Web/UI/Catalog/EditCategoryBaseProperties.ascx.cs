/*
 * Section of the category editor for the base fields: the definition drop-down, the
 * display-on-website flag and a PropertyList of non-multilingual editor fields. The list is built
 * in OnInit, so its controls exist before posted data is applied. It is built again after a valid
 * save, because a new definition can change the fields. On Saving, the section copies the
 * checkbox, the selected definition and the property values into View.Category.
 */
namespace ZenvaLix.Web.UI.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI.WebControls;

	using EntitiesV2;
	using EntitiesV2.Definitions;
	using Infrastructure;
	using Presentation.Views.Catalog;
	using Security;
	using Security.Default;
	using System.Web.UI;
    using Controls;
	using Presentation.Web;
	using Presentation.Web.Controls;
	using Presentation.Web.Pages;
	using global::ZenvaLix.Presentation;
	using Web.UI.ZenvaLix.Controls;
	using PropertyList = Web.UI.Controls.PropertyList;

    public partial class EditCategoryBaseProperties : ViewEnabledControl<IEditCategoryView>, ISection
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Dynamic controls must be added in Init on each request so ASP.NET can restore their
            // posted values.
            AddPropertiesToPanel();
        }

		protected void Page_Load(object sender, EventArgs e)
		{
			View.Saving += View_Saving;
		    View.Saved += View_Saved;

		    // Binding only on the first request keeps the user's posted selection on postbacks.
		    if (!Page.IsPostBack)
		    {
		        Initialize();
		    }
		}

	    private void Initialize()
	    {
	        DataBind();
	        SetSelectedCategoryDefinition();
	    }

		private void SetSelectedCategoryDefinition()
		{
			Definition id = View.Category.Definition;
			// A category without a definition leaves the drop-down on its default item.
			if (id == null) return;

			string value = id.DefinitionId.ToString();
			CategoryDefinitionDropDown.SelectedValue = value;
		}

        private void View_Saving(object sender, EntityCommandEventArgs<Category> e)
	    {
	        View.Category.DisplayOnSite = DisplayOnWebSiteCheckBox.Checked;

	        // An empty or non-numeric selection yields null, which keeps the current definition.
	        if (GetSelectedCategoryDefinition() != null)
	            View.Category.Definition = GetSelectedCategoryDefinition();

	        (FindControl("PropertyList") as PropertyList).UpdateProperties();
            // Rebinds after the values are copied, so the drop-down again shows the category's
            // definition.
            Initialize(); 
        }

        private void View_Saved(object sender, EntityCommandEventArgs<Category> e)
        {
            // Rebuilds only after a valid save, replacing a list whose fields may belong to the
            // previous definition.
            if(Page.IsValid)
                AddPropertiesToPanel();
        }

        private void AddPropertiesToPanel()
        {
            var propertyList = new PropertyList(View.PropertiesToBlackList);
            propertyList.Properties = GetEditorBaseFields().ToList();
            propertyList.ID = "PropertyList";

            // Clearing first keeps a single control with ID PropertyList, which View_Saving finds
            // by that ID.
            PropertyPanel.Controls.Clear();
            PropertyPanel.Controls.Add(propertyList);
            // The panel is hidden when no field passes the filter.
            PropertyPanel.Visible = propertyList.Properties.Any();
        }

        protected IEnumerable<IProperty> GetEditorBaseFields()
        {
            // Keeps the editor fields that are neither multilingual nor media or media
            // multi-select, ordered by SortOrder. The multilingual fields are handled by the
            // description sections.
            return View.Category.GetProperties()
                .Where(x => x.GetDefinitionField().RenderInEditor && 
                    !x.GetDefinitionField().Multilingual &&
                    x.GetDefinitionField().DataType.DefinitionName != new MediaDataTypeDefinition().Name &&
                    x.GetDefinitionField().DataType.DefinitionName != new MediaMultiSelectDataTypeDefinition().Name)
                .OrderBy(x => x.GetDefinitionField().SortOrder)
                .ToList(); ;
        }

		private void RefreshEditor()
		{
            if (View.IsNew) return;
			string url = string.Format("/catalog/EditCategory.aspx?id={0}&currenttab={1}&parentcategoryid={2}&redirect=fromBackend", QueryString.Common.Id, Request.Form["activetab"],QueryString.Catalog.ParentCategoryId);
			RefreshEditor(url);
		}

		private Definition GetSelectedCategoryDefinition()
		{
			int id;
			if (!int.TryParse(CategoryDefinitionDropDown.SelectedValue, out id)) return null;

			return Definition.FirstOrDefault(x => x.DefinitionId == id);
		}

        public ICollection<IProperty> GetProperties()
        {
            // Same filter as GetEditorBaseFields, but with a null culture and no ordering.
            return View.Category.GetProperties((string)null)
                .Where(x => x.GetDefinitionField().DataType.DefinitionName != new MediaDataTypeDefinition().Name &&
                    x.GetDefinitionField().DataType.DefinitionName != new MediaMultiSelectDataTypeDefinition().Name &&
                                x.GetDefinitionField().RenderInEditor && !x.GetDefinitionField().Multilingual).ToList();
        }

        public IList<ICommand> GetCommands()
        {
            // A category that is not yet saved gets no commands, since the move dialog needs its
            // id.
            if (View.IsNew)
                return new List<ICommand>();

            return new List<ICommand>
                       {
                            new ClientImageCommand()
                            {
                                Icon = global::ZenvaLix.Presentation.Resources.Images.Menu.FolderMove,
                                Text = GetLocalResourceObject("ChangeParentCategory.Text").ToString(), 
                                ClientCommand = JavaScriptFactory.OpenModalFunction(string.Format("/Catalog/Dialogs/ChangeParentCategory.aspx?id={0}", View.Category.CategoryId), "Move Category to new parent.", 520, 515)
                            } };
        }

        public bool Show
        {
            get { return true; }
        }
	}
}
