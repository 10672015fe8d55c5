/*
 * Edits the base properties of a product definition: its description and which other product
 * definitions it inherits from. On the first request BindData fills a checkbox list with the other
 * definitions plus the current parents and ticks the parents. On postback the view's Saving event
 * rebuilds the entity's parent relations from the ticked boxes, and Saved may reload the editor.
 * Inheritance_ServerValidator checks the ticked set against the inheritance rules, and it reads
 * the selection through GetSelectedDefinitions just as saving does, so both work on the same set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.Catalog.Validation;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    using global::ZenvaLix.EntitiesV2;

    public partial class EditProductDefinitionBaseProperties : ViewEnabledControl<IEditProductDefinitionView>
    {
        protected ValidationSummaryDisplay ValidationSummary1;
        protected CheckBox ProductFamilyCheckBox;
        protected TextBox DescriptionTextBox;
        protected CheckBoxList ParentDefinitionCheckboxList;
        protected CustomValidator InheritanceServerValidator;
        protected global::System.Web.UI.WebControls.Panel DefinitionPropertiesPanel;

        /// <summary>
        /// View_Saved reloads the editor only while this is true.
        /// </summary>
        private bool _changedMultilingualConfiguration = false;

        protected void Page_Init(object sender, EventArgs e)
        {
            // move to OnLoad if the view is causing the chackbox to lose its data. Since the checkbox is disabled it uses the viewstate for data.
            CreateDefinitionPropertyList();          
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Handlers are attached on every request, postbacks included, because the save events
            // are raised while a postback is processed.
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            if (!Page.IsPostBack)
            {
                BindData();
            }
        }

        void View_Saved(object sender, EntityCommandEventArgs<ProductDefinition> e)
        {
            if (_changedMultilingualConfiguration)
            {
                // The reload URL keeps the definition id and the tab that was open, read from the
                // posted activetab form field, so the editor reopens on the same tab.
                var redirectUrl = string.Format("/settings/definitions/EditProductDefinition.aspx?id={0}&currenttab={1}&redirect=fromBackend", QueryString.Common.Id, Request.Form["activetab"]);
                base.RefreshEditor(redirectUrl);
            }
        }

        private void CreateDefinitionPropertyList()
        {
        }

        private void View_Saving(object sender, EntityCommandEventArgs<ProductDefinition> e)
        {
            // Relations are cleared first and then rebuilt from the ticks, so an unticked parent
            // is removed, and ticking nothing leaves the definition with no parents.
            e.Entity.ProductDefinitionRelations.Clear();

            e.Entity.Description = TextSanitizer.SanitizeInput(DescriptionTextBox.Text);

            foreach (var definition in GetSelectedDefinitions())
            {
                e.Entity.ProductDefinitionRelations.Add(new ProductDefinitionRelation
                    {
                        ProductDefinition = e.Entity,
                        ParentProductDefinition = definition
                    });
            }

            // Runs the same binding step as the first request, now that the entity has been
            // updated.
            Initialize();
        }

        private void BindData()
        {
            var parentDefinitions = View.ProductDefinition.GetParentDefinitions();

            ParentDefinitionCheckboxList.DataValueField = "Id";
            ParentDefinitionCheckboxList.DataTextField = "Name";
            // Lists every other definition plus the current parents; Union keeps only the first of
            // any items that the default equality of ProductDefinition counts as equal.
            ParentDefinitionCheckboxList.DataSource = GetAvailableDefinitions().Union(parentDefinitions);
            Initialize();

            // Ticks are set only after binding, because data binding recreates the list items and
            // would drop any earlier selection.
            ParentDefinitionCheckboxList.SetSelectedValues(parentDefinitions, d => d.Id.ToString());
        }

        private void Initialize()
        {
            base.DataBind();
            CreateDefinitionPropertyList();
        }

        public void Inheritance_ServerValidator(object sender, ServerValidateEventArgs e)
        {
            var selectedDefinitions = GetSelectedDefinitions();

            string errorMessage;
            // The check receives the edited definition, the ticked parents and all definitions; on
            // failure its message replaces the validator's own.
            if (!new DefinitionValidatorInheritanceIsAllowed().OkToAddRelation(View.ProductDefinition, selectedDefinitions, ProductDefinition.All(), out errorMessage))
            {
                e.IsValid = false;
                ((CustomValidator)sender).ErrorMessage = errorMessage;
            }
        }

        private IList<ProductDefinition> GetSelectedDefinitions()
        {
            // Checkbox values hold the Id field set in BindData and are parsed as int, so a
            // non-numeric value makes int.Parse throw.
            var selectedDefinitionIDs = ParentDefinitionCheckboxList
                .Items
                .Cast<ListItem>()
                .Where(x => x.Selected)
                .Select(x => int.Parse(x.Value))
                .ToList();

            // The result follows the order of ProductDefinition.All(), not the order of the list,
            // and ids that match no definition are dropped. For example, ticking 7 and then 3
            // returns both definitions in the order All() yields them.
            return ProductDefinition.All().Where(pd => selectedDefinitionIDs.Contains(pd.ProductDefinitionId)).ToList();
        }

        private IList<ProductDefinition> GetAvailableDefinitions()
        {
            // Leaves out the definition being edited, so it never appears as a candidate parent of
            // itself.
            return ProductDefinition
                .All()
                .Where(x => x.ProductDefinitionId != View.ProductDefinitionId)
                .ToList();
        }

        /// <summary>
        /// This is the output counterpart of the SanitizeInput call that is applied to the
        /// description on save.
        /// </summary>
        protected string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
