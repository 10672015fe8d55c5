/*
 * Edits a campaign target that limits a campaign item to one price group, stored by name. The
 * bound PriceGroupTarget drives the read-only label on every load. The markup's drop-down is
 * filled from GetPriceGroups, and PriceGroup_DataBound then preselects the stored name. Edit and
 * Save swap the read and edit panels by setting visibility directly. Save and Delete write through
 * the target entity and reload the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Marketing;
using ZenvaLix.Presentation.Views.Marketing;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    public class PriceGroupUi : ViewEnabledControl<IEditCampaignItemView>, ITargetUi, IConfigurable
    {
        protected PlaceHolder SelectedPriceGroupPlaceHolder;
        protected Label SelectedPriceGroupLabel;
        protected PlaceHolder SelectPriceGroupPlaceHolder;
        protected SafeDropDownList PriceGroupDropDownList;
        protected ImageButton EditButton;
        protected ImageButton SaveButton;
        protected ImageButton DeleteTargetButton;

        public int TargetId { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            SetSelectedPriceGroup();

            DeleteTargetButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
        }

        /// <summary>
        /// Only a null name falls back to the localized "no price group selected" text. The empty
        /// name a new target is saved with is shown as blank.
        /// </summary>
        private void SetSelectedPriceGroup()
        {
            var priceGroup = (DataSource as PriceGroupTarget).PriceGroupName;

            if (priceGroup != null)
            {
                SelectedPriceGroupLabel.Text = this.TextSanitizer.SanitizeOutput(priceGroup);
            }
            else
            {
                SelectedPriceGroupLabel.Text = this.TextSanitizer.SanitizeOutput(GetLocalResourceObject("noPriceGroupSelected.Text").ToString());
            }
        }

        /// <summary>
        /// Resolves the price group repository from the object factory and returns only groups not
        /// flagged as deleted.
        /// </summary>
        protected IList<PriceGroup> GetPriceGroups()
        {
            return ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>().Select(x => x.Deleted == false).ToList();
        }

        public object DataSource { get; set; }
        /// <summary>
        /// Saves a target with an empty price group name straight away, so it has a stored row to
        /// edit later.
        /// </summary>
        public object New()
        {
            var target = new PriceGroupTarget { EnabledForApply = EnabledForApply, EnabledForDisplay = EnabledForDisplay, CampaignItem = this.View.CampaignItem, PriceGroupName = "" };
            target.Save();

            this.DataSource = target;

            return this.DataSource;
        }

        public bool EnabledForDisplay
        {
            get;
            set;
        }

        public bool EnabledForApply
        {
            get;
            set;
        }

        /// <summary>
        /// Deletes only when a PriceGroupTarget is bound, but reloads the page in either case.
        /// </summary>
        protected void DeleteTargetButton_Click(object sender, ImageClickEventArgs e)
        {
            var target = DataSource as PriceGroupTarget;
            if (target != null)
            {
                target.Delete();
            }

            this.Page.Response.Redirect(this.Page.Request.Url.ToString());
        }

        protected void SaveButton_Click(object sender, ImageClickEventArgs e)
        {
            var target = DataSource as PriceGroupTarget;

            // Stores the selected item's value, sanitized as input, as the price group name.
            target.PriceGroupName = this.TextSanitizer.SanitizeInput(PriceGroupDropDownList.SelectedItem.Value);
            target.Save();

            EditButton.Visible = true;
            SaveButton.Visible = false;
            SelectedPriceGroupPlaceHolder.Visible = true;
            SelectPriceGroupPlaceHolder.Visible = false;

            this.Page.Response.Redirect(this.Page.Request.Url.ToString());
            SetSelectedPriceGroup();
        }

        /// <summary>
        /// Sets each control's visibility explicitly rather than toggling, so repeated clicks leave
        /// the edit panel open.
        /// </summary>
        protected void EditButton_Click(object sender, ImageClickEventArgs e)
        {
            SaveButton.Visible = true;
            EditButton.Visible = false;
            SelectedPriceGroupPlaceHolder.Visible = false;
            SelectPriceGroupPlaceHolder.Visible = true;
        }

        /// <summary>
        /// Runs after the drop-down is bound, since SelectedValue needs the items to exist. A blank
        /// stored name leaves the list's default selection in place.
        /// </summary>
        protected void PriceGroup_DataBound(object sender, EventArgs e)
        {
            var target = DataSource as PriceGroupTarget;

            if (!String.IsNullOrWhiteSpace(target.PriceGroupName))
            {
                PriceGroupDropDownList.SelectedValue = target.PriceGroupName;
            }
        }
    }
}
