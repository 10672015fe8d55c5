/*
 * Shows and manages the voucher target of a campaign item, with the VoucherTarget held in
 * DataSource. New creates and saves a target that applies to the item but does not display. Page
 * load reads a summary of the target's codes to show a sample unused code and the code counts, and
 * wires the generate, export and delete buttons. Deleting removes the target's voucher codes, then
 * the target, and reloads the page.
 */
namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.EntitiesV2.Queries.Marketing;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Presentation.Views.Marketing;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Presentation.Web.Controls;

    public partial class VoucherUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        /// <summary>
        /// Reads the id from DataSource on each access and gives 0 when there is none.
        /// </summary>
        public int TargetId
        {
            get
            {
                if (DataSource != null)
                {
                    return ((VoucherTarget)DataSource).TargetId;
                }
                return 0;
            }
        }

        public CampaignItem CampaignItem
        {
            get
            {
                return View.CampaignItem;
            }
        }

        public object DataSource { get; set; }

        public object New()
        {
            // This control has no display or apply settings of its own, so the flags are fixed
            // here: false for display, true for apply.
            DataSource = new VoucherTarget();
            //Hardcoded values
            ((VoucherTarget)DataSource).EnabledForDisplay = false;
            ((VoucherTarget)DataSource).EnabledForApply = true;
            ((VoucherTarget)DataSource).CampaignItem = View.CampaignItem;

            if (string.IsNullOrEmpty(((VoucherTarget)DataSource).Name))
                ((VoucherTarget)DataSource).Name = string.Empty;

            ((VoucherTarget)DataSource).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            var voucherTarget = (VoucherTarget)DataSource;
            // Single expects exactly one summary for the target and throws otherwise.
            var voucherSummary = ObjectFactory.Instance.Resolve<IRepository<VoucherSummary>>().Select(new VoucherSummaryQuery(voucherTarget.TargetId)).Single();
            // Visibility changes only when at least one unused code exists; otherwise the
            // placeholders are left as they are.
            if (voucherSummary.UnusedSampleCodes.Any())
            {
                NoVouchersAddedPlaceHolder.Visible = false;
                VouchersPlaceHolder.Visible = true;

                // The first unused sample code fills the voucher name label, and the other labels
                // show the total number of codes and the number still unused.
                lblVoucherName.Text = TextSanitizer.SanitizeOutput(voucherSummary.UnusedSampleCodes.First().Code);
                lblVoucherCodes.Text = TextSanitizer.SanitizeOutput(voucherSummary.TotalCodes.ToString());
                lblMaxUsesLeft.Text = TextSanitizer.SanitizeOutput(voucherSummary.TotalUnusedCodes.ToString());
            }

            // The generate dialog opens at 500 by 515 pixels with the page ids and this target's
            // id.
            editVoucherButton.OnClientClick = JavaScriptFactory.OpenModalFunction(
                string.Format("/marketing/dialogs/generatevoucher.aspx?id={0}&parent={1}&TargetId={2}", QueryString.Common.Id, QueryString.Common.ParentId, TargetId),
                GetLocalResourceObject("EditVoucher.Text").ToString(), 500, 515);
            // The export handler gets the target, campaign and campaign item ids in its query
            // string; it lies beside this control, not beside the page.
            exportVoucherButton.PostBackUrl = ResolveUrl(string.Format("DownloadVoucherCodes.ashx?TargetId={0}&CampaignId={1}&CampaignItemId={2}", TargetId, CampaignItem.Campaign.CampaignId, CampaignItem.CampaignItemId));
            deleteVoucherButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteVoucher.Text"));
        }

        protected void DeleteVoucherButton_Click(object sender, ImageClickEventArgs e)
        {
            var voucherTarget = VoucherTarget.Get(TargetId);

            var repo = ObjectFactory.Instance.Resolve<IRepository<VoucherTarget>>();
            // The target's voucher codes are removed through the repository command before the
            // target itself is deleted.
            repo.Execute(new DeleteVoucherCodesForTarget(voucherTarget));
            voucherTarget.Delete();

            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
