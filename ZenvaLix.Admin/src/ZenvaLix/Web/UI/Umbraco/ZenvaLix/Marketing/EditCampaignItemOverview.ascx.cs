/*
 * Builds the campaign item editing screen. On every load it recreates a configuration control for
 * each display target, apply target and award the view already holds. It then fills three
 * drop-down lists with entity types, sorted by reflecting over the interfaces each type
 * implements. It also hooks the view's Saving event, which copies the name and two checkboxes onto
 * the entity. The add buttons create a fresh instance of the chosen type and send it through the
 * same AddControl path. AddControl loads the type's user control from its registered virtual path,
 * saves the object if it is new so it gets an id, and places the control in the placeholder for
 * its category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;
using ITarget = ZenvaLix.Marketing.Targets.ITarget;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing
{
    public partial class EditCampaignItemOverview : ViewEnabledControl<IEditCampaignItemView>
    {
        /// <summary>
        /// Runs on every request, postbacks included, because dynamically added controls have to be
        /// recreated each time for their events and posted state to work.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            LoadExistingTargetsAndAwards();

            FillDropDownLists();

            // Event subscriptions are not kept between requests, so the handler is attached again
            // on each load.
            View.Saving += View_Saving;
        }

        /// <summary>
        /// Only the header fields are copied here; targets are stored by their own controls, such
        /// as OrderAmountUi's save and delete handlers.
        /// </summary>
        void View_Saving(object sender, EntityCommandEventArgs<CampaignItem> e)
        {
            e.Entity.Name = NameTextBox.Text;
            e.Entity.AllowNextCampaignItems = AllowNextCampaignItemsCheckBox.Checked;
            e.Entity.Enabled = EnabledCheckBox.Checked;
        }

        private void FillDropDownLists()
        {
            var displayTargetsList = new HashSet<ViewEntityUi>();
            var applyTargetsList = new HashSet<ViewEntityUi>();
            var awardsList = new HashSet<ViewEntityUi>();
            // Sorting by SortOrder sets the order in which types are offered in the lists below.
            var entities = EntityUi.All().OrderBy(x => x.SortOrder).ToList();

            foreach (var entity in entities)
            {
                // entity.Type holds an assembly-qualified name; Type.GetType returns null when it
                // cannot resolve it.
                var entityType = Type.GetType(entity.Type);

                foreach (var type in entityType.GetInterfaces())
                {
                    // Need to redefine it here due to the way we fill the lists below
                    var viewEntity = new ViewEntityUi()
                                         {
                                             Type = entity.Type,
                                             DisplayName = entity.GetDescription(Globalization.CultureCode).DisplayName
                                         };
                    // Matching is by interface FullName, and one type can land in several lists: a
                    // type implementing both IDisplayTarget and IOrderLineTarget is offered under
                    // display and apply.
                    if (type.FullName == typeof(global::ZenvaLix.Marketing.Targets.IDisplayTarget).FullName)
                        displayTargetsList.Add(viewEntity);

                    if (type.FullName == typeof(global::ZenvaLix.Marketing.Targets.IPurchaseOrderTarget).FullName
                        || type.FullName == typeof(global::ZenvaLix.Marketing.Targets.IOrderLineTarget).FullName)
                        applyTargetsList.Add(viewEntity);

                    if (type.FullName == typeof(global::ZenvaLix.Marketing.Awards.IAward).FullName)
                        awardsList.Add(viewEntity);
                }
            }
            displayTargetDropDown.DataSource = displayTargetsList;
            // The value is the type name string, which the add button handlers pass back to
            // Type.GetType to build an instance.
            displayTargetDropDown.DataValueField = "Type";
            displayTargetDropDown.DataTextField = "DisplayName";
            displayTargetDropDown.DataBind();

            applyTargetDropDown.DataSource = applyTargetsList;
            applyTargetDropDown.DataValueField = "Type";
            applyTargetDropDown.DataTextField = "DisplayName";
            applyTargetDropDown.DataBind();

            awardDropDown.DataSource = awardsList;
            awardDropDown.DataValueField = "Type";
            awardDropDown.DataTextField = "DisplayName";
            awardDropDown.DataBind();
        }

        private void LoadExistingTargetsAndAwards()
        {
            // Controls for stored objects are added before the drop-downs are bound, in the order
            // display, apply, award.
            foreach (ITarget iTarget in View.DisplayTargets)
                AddControl(iTarget, TargetAwardType.Display);

            foreach (ITarget iTarget in View.ApplyTargets)
                AddControl(iTarget, TargetAwardType.Apply);
            
            foreach (global::ZenvaLix.Marketing.Awards.IAward iTarget in View.Awards)
                AddControl(iTarget, TargetAwardType.Award);
        }

        protected void AddDisplayButton_Click(object sender, EventArgs e)
        {
            // SelectedValue is the type name bound in FillDropDownLists; CreateInstance needs a
            // public parameterless constructor on that type.
            var targetType = Type.GetType(displayTargetDropDown.SelectedValue);
            var configurableObject = Activator.CreateInstance(targetType);
            AddControl(configurableObject, TargetAwardType.Display);
        }

        protected void AddApplyButton_Click(object sender, EventArgs e)
        {
            var targetType = Type.GetType(applyTargetDropDown.SelectedValue);
            var configurableObject = Activator.CreateInstance(targetType);
            AddControl(configurableObject, TargetAwardType.Apply);
        }

        protected void AddAwardButton_Click(object sender, EventArgs e)
        {
            var targetType = Type.GetType(awardDropDown.SelectedValue);
            var configurableObject = Activator.CreateInstance(targetType);
            AddControl(configurableObject, TargetAwardType.Award);
        }

        private void AddControl(object configurableObject, TargetAwardType typeToAdd)
        {
            // The stored type name has its spaces removed and is compared with
            // "FullName,AssemblyName". For example, "ZenvaLix.Marketing.Targets.OrderAmountTarget,
            // ZenvaLix" matches as "ZenvaLix.Marketing.Targets.OrderAmountTarget,ZenvaLix". A
            // stored name with version or culture parts finds no match, and SingleOrDefault throws
            // if two entries match.
            var entityUi = EntityUi.All().SingleOrDefault(x => x.Type.Replace(" ", "") == string.Format("{0},{1}", configurableObject.GetType().FullName, configurableObject.GetType().Assembly.GetName().Name));
            // The loaded control is cast to IConfigurable below, so every registered VirtualPathUi
            // must point at a control implementing it.
            var control = (System.Web.UI.Control)Page.LoadControl(entityUi.VirtualPathUi);
            ((IConfigurable)control).TargetAwardType = typeToAdd;
            ((IConfigurable)control).DataSource = configurableObject;
            
            //we save the entity otherwhise the id is 0
            if (((IEntity) configurableObject).Id == 0)
                configurableObject = ((IConfigurable) control).CreateObjectFromDataSource();
            
            // The ID joins the CLR type name and the entity id, e.g.
            // "ZenvaLix.Marketing.Targets.ProductTarget_42". Because new objects were saved above,
            // two freshly added objects of one type get different IDs, and an object already on
            // the page is not added twice.
            var controlId = configurableObject.GetType() + "_" + ((IEntity) configurableObject).Id;

            //is the control already loaded
            if (FindControl(controlId) != null)
                return;

            control.ID = controlId;
            var label = entityUi.GetDescription(Globalization.CultureCode).DisplayName;
            // Values other than these three add nothing to the page.
            switch (typeToAdd)
            {
                case TargetAwardType.Display:
                    NewDisplayTargetPlaceHolder.Controls.Add(WrapControlInContainerPanel(control, label));
                    break;
                case TargetAwardType.Apply:
                    NewApplyTargetPlaceHolder.Controls.Add(WrapControlInContainerPanel(control, label));
                    break;
                case TargetAwardType.Award:
                    NewAwardPlaceHolder.Controls.Add(WrapControlInContainerPanel(control, label));
                    break;
            }
        }

        /// <summary>
        /// GroupingText makes the panel render as a fieldset whose legend is the entity's localised
        /// display name.
        /// </summary>
        private System.Web.UI.Control WrapControlInContainerPanel(System.Web.UI.Control control, string label)
        {
            var panel = new System.Web.UI.WebControls.Panel();
            panel.CssClass = "targetAwardContainer";
            panel.GroupingText = label;
            panel.Controls.Add(control);
            return panel;
        }
    }
}
