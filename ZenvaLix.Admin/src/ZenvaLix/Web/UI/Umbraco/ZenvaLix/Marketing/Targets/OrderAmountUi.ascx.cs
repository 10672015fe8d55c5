/*
 * Renders and edits one minimum order amount target inside the campaign item screen. The parent
 * control sets DataSource and TargetAwardType, and for a new object calls
 * CreateObjectFromDataSource to persist it before the id is read. Page_Load then shows the stored
 * amount and sets localised validator and confirm texts. Edit switches to the text box, Save
 * parses and stores the amount with display or apply flags taken from TargetAwardType, and Delete
 * removes the stored target. Both Save and Delete reload the page by redirect, so the parent
 * rebuilds its controls from stored data.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public partial class OrderAmountUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        public int TargetId
        {
            get
            {
                // 0 stands for "no target", which DeleteButton_Click treats as nothing to delete.
                return DataSource != null ? ((Target)DataSource).TargetId : 0;
            }
        }

        public int CampaignItemId
        {
            get
            {
                return View.CampaignItem.CampaignItemId;
            }
        }

        public object DataSource { get; set; }

        public TargetAwardType TargetAwardType { get; set; }

        /// <summary>
        /// The two flags never both hold: Display gives true and false, Apply gives false and true,
        /// and Award leaves both false.
        /// </summary>
        public object CreateObjectFromDataSource()
        {
            ((OrderAmountTarget)DataSource).EnabledForDisplay = TargetAwardType == TargetAwardType.Display;
            ((OrderAmountTarget)DataSource).EnabledForApply = TargetAwardType == TargetAwardType.Apply;
            ((OrderAmountTarget)DataSource).CampaignItem = View.CampaignItem;

            // Any amount below 1, e.g. 0.5 or -3, is stored as 0, which Page_Load then leaves
            // blank.
            if (((OrderAmountTarget)DataSource).MinAmount < 1) ((OrderAmountTarget)DataSource).MinAmount = 0;

            ((OrderAmountTarget)DataSource).Save();
            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            var orderAmountTarget = (OrderAmountTarget)DataSource;

            // A zero amount leaves both the label and the text box empty.
            if (orderAmountTarget.MinAmount > 0M)
            {
                MinOrderAmountLabel.Text = orderAmountTarget.MinAmount.ToString();
                MinOrderAmountText.Text = orderAmountTarget.MinAmount.ToString();
            }
            
            DecimalValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
            RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
            DeleteButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
        }

        protected void EditButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            NonEditModePlaceHolder.Visible = false;
            EditButton.Visible = false;
            EditModePlaceHolder.Visible = true;
            SaveButton.Visible = true;            
        }

        protected void SaveButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            var orderAmountTarget = DataSource == null ? new OrderAmountTarget() : (OrderAmountTarget)DataSource;
            // The campaign item is looked up again by id from View.CampaignItem before being
            // attached.
            var campaignItem = CampaignItem.All().SingleOrDefault(x => x.CampaignItemId == CampaignItemId);

            // decimal.Parse uses the current culture and throws on text it cannot read, so this
            // relies on the validators having passed.
            orderAmountTarget.MinAmount = decimal.Parse(MinOrderAmountText.Text);
            orderAmountTarget.CampaignItem = campaignItem;
            orderAmountTarget.EnabledForDisplay = TargetAwardType == TargetAwardType.Display;
            orderAmountTarget.EnabledForApply = TargetAwardType == TargetAwardType.Apply;

            orderAmountTarget.Save();
            // Passing true ends the current request, so nothing after the redirect runs for it.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        protected void DeleteButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Nothing is stored for id 0, so the page is only reloaded.
            if (TargetId != 0)
            {
                var target = Target.All().SingleOrDefault(x => x.TargetId == TargetId);
                target.Delete();
            }
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
