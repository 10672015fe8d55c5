/*
 * Configures a voucher target. It shows a summary of the voucher codes linked to the target by
 * TargetId, wires a dialog for generating or editing codes, and sets an export link. Delete
 * removes the target together with all of its codes. CreateObjectFromDataSource sets the display
 * and apply flags from TargetAwardType, attaches the campaign item and saves the target.
 * DataSource must hold a VoucherTarget before use, and the view must have a campaign item.
 */
using System;
using System.Linq;
using System.Web.UI;
using NHibernate;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public partial class VoucherUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        /// <summary>
        /// Is 0 when DataSource is null. The code queries in Page_Load then match only codes whose
        /// TargetId is 0.
        /// </summary>
        public int TargetId { get { return DataSource != null ? ((Target)DataSource).TargetId : 0; } }
        public CampaignItem CampaignItem { get { return View.CampaignItem; } }
        public Object DataSource { get; set; }
        public TargetAwardType TargetAwardType { get; set; }

        /// <summary>
        /// Exactly one flag is true when TargetAwardType is Display or Apply. For example, Apply
        /// gives EnabledForApply true and EnabledForDisplay false.
        /// </summary>
        public object CreateObjectFromDataSource()
        {
            ((Target)(VoucherTarget)DataSource).EnabledForDisplay = TargetAwardType == TargetAwardType.Display;
            ((Target)(VoucherTarget)DataSource).EnabledForApply = TargetAwardType == TargetAwardType.Apply;
            ((Target)(VoucherTarget)DataSource).CampaignItem = View.CampaignItem;
            if (string.IsNullOrEmpty(((VoucherTarget)DataSource).Name)) ((VoucherTarget)DataSource).Name = "";
            ((VoucherTarget)DataSource).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Any linked code, used up or not, switches the control to the summary view.
            if (VoucherCode.All().Count(x => x.TargetId == TargetId) > 0)
            {
                NoVouchersAddedPlaceHolder.Visible = false;
                VouchersPlaceHolder.Visible = true;

                VoucherTarget voucherTarget = (VoucherTarget)DataSource;
                // A code counts as usable only while NumberUsed is below MaxUses. For example, a
                // code with MaxUses 5 and NumberUsed 5 is skipped.
                var voucherCode = VoucherCode.All().FirstOrDefault(x => x.TargetId == voucherTarget.TargetId && x.NumberUsed < x.MaxUses);
                // When every code is used up, the labels stay empty and the button scripts and
                // export URL are not set on this request.
                if (voucherCode == null) return;
                lblVoucherName.Text = voucherCode.Code;
                // For example, 10 linked codes of which 3 are used up show 10 here and 7 below.
                lblVoucherCodes.Text = VoucherCode.All().Count(x => x.TargetId == voucherTarget.TargetId).ToString();
                lblMaxUsesLeft.Text = VoucherCode.All().Count(x => x.TargetId == TargetId && x.NumberUsed < x.MaxUses).ToString();
            }

            // The script ends with "return false", so the button opens the 500 by 640 dialog
            // without posting back.
            editVoucherButton.OnClientClick = string.Format(
                "ZenvaLixClientMgr.openModal('/umbraco/zenvalix/marketing/dialogs/" +
                "generatevoucher.aspx?id={0}&parent={1}&CampaignItemId={2}&TargetId={3}&targetAwardType={4}', '{5}',500,640); return false;",
                global::ZenvaLix.Presentation.Web.QueryString.Common.Id,
                global::ZenvaLix.Presentation.Web.QueryString.Common.ParentId,
                CampaignItem.CampaignItemId, TargetId, TargetAwardType, GetLocalResourceObject("EditVoucher.Text"));

            // PostBackUrl makes the button post the form to the download handler, relative to the
            // current page's path.
            exportVoucherButton.PostBackUrl = "DownloadVoucherCodes.ashx?TargetId=" + TargetId + "&CampaignId=" + CampaignItem.CampaignId + "&CampaignItemId=" + CampaignItem.CampaignItemId;
            deleteVoucherButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteVoucher.Text")); 
        }

        /// <summary>
        /// The codes are deleted before the target so that no code is left pointing at a removed
        /// target.
        /// </summary>
        protected void DeleteVoucherButton_Click(object sender, ImageClickEventArgs e)
        {
            var target = VoucherTarget.All().Where(x => x.TargetId == TargetId).SingleOrDefault();
            ISession session = ObjectFactory.Instance.Resolve<ISessionProvider>().GetSession();
            // This HQL bulk delete runs directly in the database without loading the codes into
            // the session.
            session.CreateQuery("delete VoucherCode vc where vc.TargetId = :TargetId").SetParameter<int>("TargetId", target.TargetId).ExecuteUpdate();
            target.Delete();
            // Passing true ends the response after the redirect, which reloads the editor without
            // the deleted target.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
