/*
 * Edits the multilingual fields of a data type's definition for one culture, inside the data type
 * editor view. At Init it builds a property list for CultureCode and puts it in a panel. When the
 * view saves, it pushes the edited values into the properties if the view is valid. After the save
 * it rebuilds the list so the panel shows the stored values. Show tells the host whether the
 * section has anything to display.
 */
using ZenvaLix.Web.UI.Controls;
using ZenvaLix.Xslt;
using System.Linq;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Definitions
{
    public class EditDataTypeMultiLingualProperties : ViewEnabledControl<Presentation.Views.Settings.Definitions.IEditDataTypeView>, IMultiLingual, ISection
    {
        protected Panel PropertyPanel;

        /// <summary>
        /// Handlers are attached again on every request, because the control instance and its event
        /// wiring last only one request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;
        }

        /// <summary>
        /// Set by the host before OnInit runs, because AddPropertiesToPanel passes it to
        /// GetProperties when the list is first built.
        /// </summary>
        public String CultureCode { get; set; }

        /// <summary>
        /// This section adds no commands, so it always returns a new empty list.
        /// </summary>
        public IList<ICommand> GetCommands()
        {
            return new List<ICommand>();
        }

        /// <summary>
        /// A missing definition or missing field list counts as nothing to show, so the section is
        /// hidden and the Any call never hits a null.
        /// </summary>
        public bool Show
        {
            get
            {
                if (this.View.DataType.Definition == null)
                {
                    return false;
                }

                if (this.View.DataType.Definition.DefinitionFields == null)
                {
                    return false;
                }

                // One field is enough: it must be multilingual, not deleted and rendered in the
                // editor. Deleted or hidden multilingual fields alone leave Show false.
                return this.View.DataType.Definition.DefinitionFields.Any(x => x.Multilingual && !x.Deleted && x.RenderInEditor);
            }
        }

        /// <summary>
        /// The list is built in Init, before view state and posted values load, so the dynamically
        /// added PropertyList keeps its posted input across postbacks.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            AddPropertiesToPanel();
        }

        /// <summary>
        /// Called at Init and again after every save. Clear keeps a rebuild from adding a second
        /// list to the panel.
        /// </summary>
        protected virtual void AddPropertiesToPanel()
        {
            PropertyList propertyList = new PropertyList();
            propertyList.Properties = GetEditorFieldsForMultiLingual().ToList();
            // View_Saving finds the list by this exact ID, so the two must match.
            propertyList.ID = "PropertyList";
            PropertyPanel.Controls.Clear();
            PropertyPanel.Controls.Add(propertyList);

            // The whole panel is hidden when the data type has no properties for this culture.
            PropertyPanel.Visible = propertyList.Properties.Any();
        }

        /// <summary>
        /// Edited values reach the properties only when the view is valid. An invalid save leaves
        /// the properties unchanged.
        /// </summary>
        void View_Saving(object sender, EntityCommandEventArgs<EntitiesV2.DataType> e)
        {
            if (this.View.IsValid)
            {
                (this.FindControl("PropertyList") as PropertyList).UpdateProperties();
            }
        }

        /// <summary>
        /// The list is rebuilt from the saved data type so that the form matches what was stored.
        /// </summary>
        void View_Saved(object sender, EntityCommandEventArgs<EntitiesV2.DataType> e)
        {
            AddPropertiesToPanel();
        }

        /// <summary>
        /// Copies the data type's properties for the current CultureCode into a new list.
        /// </summary>
        private IList<IProperty> GetEditorFieldsForMultiLingual()
        {
            return this.View.DataType.GetProperties(CultureCode).ToList();
        }
    }
}
