/*
 * Edits a definition's description and its parent definitions inside the definition editor view.
 * On first load it fills a checkbox list with the other definitions of the same definition type
 * and checks the current parents. On save, once the page is valid, it rebuilds the entity's
 * relation list from the checked boxes. A server validator asks the inheritance rule whether the
 * checked parents may be added. After saving, the editor is reloaded when the multilingual flag is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Catalog.Validation;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class EditDefinitionBaseProperties : ViewEnabledControl<IEditDefinitionView>
    {
        /// <summary>
        /// When true, View_Saved sends the browser back to the editor instead of leaving the
        /// current page as it is.
        /// </summary>
        private bool _changedMultilingualConfiguration;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Handlers are attached on every request, postbacks included, because each request
            // builds a new control instance with no subscribers.
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            if (!Page.IsPostBack)
            {
                BindData();
            }
        }

        private void View_Saved(object sender, EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.Definition> e)
        {
            if (_changedMultilingualConfiguration)
            {
                // The reload URL keeps the definition id and the tab the user was on, read from
                // the posted "activetab" form field.
                string fakeUrl = string.Format("/settings/definitions/EditDefinition.aspx?id={0}&currenttab={1}&redirect=fromBackend", global::ZenvaLix.Presentation.Web.QueryString.Common.Id, Request.Form["activetab"]);
                RefreshEditor(fakeUrl);
            }
        }

        private void BindData()
        {
            // These are read before binding but applied after it, because the checkbox items exist
            // only once DataBind has run.
            var definitions = View.Definition.GetParentDefinitions();

            ParentDefinitionCheckboxList.DataValueField = "Id";
            ParentDefinitionCheckboxList.DataTextField = "Name";
            ParentDefinitionCheckboxList.DataSource = GetAvailableDefinitions();

            Initialize();

            // Each parent's Id, as a string, is matched against the item values that
            // DataValueField "Id" produced.
            ParentDefinitionCheckboxList.SetSelectedValues(definitions, d => d.Id.ToString());
        }

        private void Initialize()
        {
            DataBind();
        }

        private void View_Saving(object sender, EntityCommandEventArgs<Definition> e)
        {
            // An invalid page leaves the entity untouched, so relations are not cleared when the
            // inheritance check failed.
            if (!Page.IsValid)
                return;

            // Relations are rebuilt from scratch: an unchecked parent is removed simply by not
            // being re-added below.
            e.Entity.DefinitionRelations.Clear();
            e.Entity.Description = TextSanitizer.SanitizeInput(DescriptionTextBox.Text);

            foreach (var definition in GetSelectedDefinitions())
            {
                e.Entity.DefinitionRelations.Add(new DefinitionRelation
                                                     {
                                                         Definition = e.Entity,
                                                         ParentDefinition = definition
                                                     });
            }

            Initialize();
        }



        public void Inheritance_ServerValidator(object sender, ServerValidateEventArgs e)
        {
            var selectedDefinitions = GetSelectedDefinitions();
            string message;

            // Only definitions whose type name matches the edited one are passed as the set the
            // rule checks against.
            var okToAddRelation = new DefinitionValidatorInheritanceIsAllowed().OkToAddRelation(
                View.Definition, selectedDefinitions, Definition.All().Where(x => x.DefinitionType.Name == View.Definition.DefinitionType.Name), out message);

            if (okToAddRelation == false)
            {
                e.IsValid = false;
                ((CustomValidator)sender).ErrorMessage = message;
            }
        }

        private IList<Definition> GetSelectedDefinitions()
        {
            // Item values hold definition ids, so int.Parse relies on DataValueField being "Id" in
            // BindData.
            var selectedDefinitionIDs = ParentDefinitionCheckboxList.Items
                .Cast<ListItem>()
                .Where(x => x.Selected)
                .Select(x => int.Parse(x.Value)).ToList();

            return Definition.All().Where(x => selectedDefinitionIDs.Contains(x.DefinitionId)).ToList();
        }


        private IList<Definition> GetAvailableDefinitions()
        {
            var currentDefinion = View.Definition;

            // Filters by type name and drops the edited definition itself, so it is never offered
            // as its own parent. For example, editing B among A, B and C of one type lists A and
            // C.
            return Definition.All().Where(
                x =>
                x.DefinitionType.Name == currentDefinion.DefinitionType.Name &&
                x.DefinitionId != currentDefinion.DefinitionId).ToList();
        }

        protected string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }

    }
}
