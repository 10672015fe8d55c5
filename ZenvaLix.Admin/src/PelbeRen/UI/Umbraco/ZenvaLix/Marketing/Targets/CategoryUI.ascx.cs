/*
 * Edits a category target or order award for a campaign item. DataSource must hold a
 * CategoryTarget before Page_Load, which casts it directly. The category is stored by name:
 * Page_Load looks it up to show it, and a modal dialog opened by the select button chooses it.
 * CreateObjectFromDataSource sets the display and apply flags from TargetAwardType and saves.
 * Delete removes the target by id and reloads the page.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.QueryString;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public partial class CategoryUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable {
        public int TargetId {
            get { return (DataSource != null ? ((CategoryTarget) DataSource).TargetId : 0); }
        }

        public int CampaignItemId {
            get { return View.CampaignItem.CampaignItemId; }
        }

        public object DataSource { get; set; }
        public TargetAwardType TargetAwardType { get; set; }

        /// <summary>
        /// TargetAwardType.Target enables only display and OrderAward enables only apply. Any other
        /// value leaves both flags false.
        /// </summary>
        public object CreateObjectFromDataSource() {
            ((CategoryTarget) DataSource).EnabledForDisplay = (TargetAwardType == TargetAwardType.Target);
            ((CategoryTarget) DataSource).EnabledForApply = (TargetAwardType == TargetAwardType.OrderAward);
            ((CategoryTarget) DataSource).CampaignItem = View.CampaignItem;
            if (string.IsNullOrEmpty(((CategoryTarget) DataSource).Name))
                ((CategoryTarget)DataSource).Name = @"";
            ((CategoryTarget) DataSource).Save();
            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e) {
            var categoryTarget = (CategoryTarget)DataSource;
            // An empty name keeps the no-category placeholder as set in the markup. A name shows
            // the info placeholder instead.
            if (!string.IsNullOrEmpty(categoryTarget.Name)) {
                NoCategorySelectedPlaceHolder.Visible = false;
                CategoryInfoPlaceHolder.Visible = true;
                // SingleOrDefault throws if more than one category has this name, and gives null
                // if none does.
                var category = Category.All()
                    .Where(x => x.Name == categoryTarget.Name)
                    .SingleOrDefault();
                // Returning here also skips the client-click scripts below, so both buttons post
                // back without the dialog or the confirm.
                if (category == null)
                    return;
                CategoryNameLabel.Text = category.Name;
            }

            // The dialog URL carries the page ids, this target, the campaign item and the target
            // type, so the dialog can create or update the right target. The trailing return false
            // stops the postback.
            SelectCategoryButton.OnClientClick = string.Format
                ("ZenvaLixClientMgr.openModal('/umbraco/zenvalix/catalog/dialogs/SelectCategoryTarget.aspx?id=\t\t\t\t{0}&parent={1}&TargetId={2}&CampaignItemId={3}&targetAwardType={4}', '{5}',500,475); return false;"
                    , Common.Id, Common.ParentId, TargetId, CampaignItemId, TargetAwardType, GetLocalResourceObject
                    ("SelectCategory.Text"));

            DeleteTargetButton.OnClientClick =
                string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
        }

        /// <summary>
        /// A TargetId of 0 means nothing is bound, so only the redirect runs.
        /// </summary>
        protected void DeleteTargetButton_Click(object sender, EventArgs e) {
            if (TargetId != 0) {
                var target = Target.All().Where(x => x.TargetId == TargetId).SingleOrDefault();
                target.Delete();
            }
            Page.Response.Redirect(Page.Request.Url.ToString());
        }
    }
}
