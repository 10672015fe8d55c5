/*
 * Edits a campaign target that limits the campaign to one product catalog group. New builds a
 * target for the current campaign item, saves it at once and keeps it as DataSource. Page_Load
 * needs DataSource to hold a ProductCatalogGroupTarget. It shows the group name when one is set
 * and makes the select button open a modal dialog that is given this target's id. Delete loads the
 * target by that id, deletes it and reloads the page.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Marketing;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Presentation.Views.Marketing;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    /// <summary>
    /// Editor for a target that limits the campaign to one product catalog group, which is chosen
    /// in a modal dialog.
    /// </summary>
    public class ProductCatalogGroupUi : ViewEnabledControl<IEditCampaignItemView>, ITargetUi, IConfigurable
    {
        protected PlaceHolder NoProductCatalogGroupSelectedPlaceHolder;
        protected Localize NoProductCatalogGroupSelectedLabel;
        protected PlaceHolder ProductCatalogGroupInfoPlaceHolder;
        protected Localize NameLabel;
        protected Label ProductCatalogGroupNameLabel;
        protected ImageButton SelectProductCatalogGroupButton;
        protected ImageButton DeleteTargetButton;

        /// <summary>
        /// Returns 0 when nothing is bound. DeleteTargetButton_Click reads 0 as "nothing to
        /// delete", and the dialog link then carries TargetId=0.
        /// </summary>
        public int TargetId
        {
            get
            {
                if (this.DataSource == null)
                {
                    return 0;
                }

                return ((Target)this.DataSource).TargetId;
            }
        }
        public int CampaignItemId
        {
            get { return this.View.CampaignItem.CampaignItemId; }
        }

        public object DataSource { get; set; }
        /// <summary>
        /// The target is saved here without any redirect, and the same object that is now in
        /// DataSource is returned to the caller.
        /// </summary>
        public object New()
        {
            DataSource = new ProductCatalogGroupTarget();
            ((ProductCatalogGroupTarget)DataSource).EnabledForDisplay = this.EnabledForDisplay;
            ((ProductCatalogGroupTarget)DataSource).EnabledForApply = this.EnabledForApply;
            ((ProductCatalogGroupTarget)DataSource).CampaignItem = this.View.CampaignItem;

            // This is done since Name is not nullable
            if (string.IsNullOrEmpty(((ProductCatalogGroupTarget)DataSource).Name))
            {
                ((ProductCatalogGroupTarget)DataSource).Name = "";
            }

            ((ProductCatalogGroupTarget)DataSource).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The hard cast throws if DataSource holds another target kind. A null DataSource
            // throws on the Name check below.
            var target = (ProductCatalogGroupTarget)DataSource;

            // Only a non-empty name changes the placeholders. With an empty name they keep
            // whatever visibility the markup gives them.
            if (!string.IsNullOrEmpty(target.Name))
            {
                NoProductCatalogGroupSelectedPlaceHolder.Visible = false;
                ProductCatalogGroupInfoPlaceHolder.Visible = true;
                ProductCatalogGroupNameLabel.Text = this.TextSanitizer.SanitizeOutput(target.Name);
            }
            // The dialog gets the current id, the parent and this target's id so it can save the
            // chosen group onto this target. The dialog is 500 by 800.
            SelectProductCatalogGroupButton.OnClientClick = JavaScriptFactory.OpenModalFunction(
                string.Format("/catalog/dialogs/SelectProductCatalogGroupTarget.aspx?id={0}&parent={1}&TargetId={2}",
                              Common.Id,
                              Common.ParentId,
                              TargetId),
                GetLocalResourceObject("SelectProductCatalogGroup.Text").ToString(),
                500,
                800);

            DeleteTargetButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
        }

        protected void DeleteTargetButton_Click(object sender, EventArgs e)
        {
            if (TargetId != 0)
            {
                // The target is fetched again from storage by id instead of using the DataSource
                // object.
                var target = Target.Get(TargetId);
                target.Delete();
            }
            // The redirect runs even when nothing was deleted, so the page always reloads at the
            // same URL.
            this.Page.Response.Redirect(this.Page.Request.Url.ToString());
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
    }
}
