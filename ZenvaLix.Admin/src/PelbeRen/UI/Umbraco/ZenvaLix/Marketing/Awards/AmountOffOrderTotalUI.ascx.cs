/*
 * Edits one amount-off-order-total award inside a campaign item editor. DataSource must hold an
 * AmountOffOrderTotalAward before Page_Load runs, because Page_Load casts it directly. Page_Load
 * fills the display and the input. The edit button swaps the read-only placeholder for the input.
 * Save and delete persist through the award entity and then redirect to the current URL, which
 * reloads the control in its read-only state.
 */
using System;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Awards
{
    public partial class AmountOffOrderTotalUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        /// <summary>
        /// Yields 0 when no award is bound, and DeleteButton_Click reads 0 as nothing to delete.
        /// </summary>
        public int AwardId {
            get { return (DataSource != null ? ((Award) DataSource).AwardId : 0); }
        }

        public int CampaignItemId {
            get { return View.CampaignItem.CampaignItemId; }
        }

        public object DataSource { get; set; }

        public TargetAwardType TargetAwardType { get; set; }

        /// <summary>
        /// Attaches the view's campaign item to the bound award, normalizes the amount and name,
        /// saves, and returns the same object.
        /// </summary>
        public object CreateObjectFromDataSource()
        {
            ((AmountOffOrderTotalAward)DataSource).CampaignItem = View.CampaignItem;
            // Amounts below 1 are stored as 0, so 0.75 saves as 0 while 1.5 is kept.
            if (((AmountOffOrderTotalAward) DataSource).AmountOff < 1)
                ((AmountOffOrderTotalAward) DataSource).AmountOff = 0M;
            if (string.IsNullOrEmpty(((AmountOffOrderTotalAward) DataSource).Name))
                ((AmountOffOrderTotalAward) DataSource).Name = @"";
            ((AmountOffOrderTotalAward) DataSource).Save();
            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e) {
            var awardObject = (AmountOffOrderTotalAward) DataSource;
            // The label and text box are filled only for a positive amount, so an award of 0 shows
            // their markup defaults.
            if (awardObject.AmountOff > 0) {
                AmountOffOrderTotalLabel.Text = awardObject.AmountOff.ToString();
                AmountOffOrderTotalText.Text = awardObject.AmountOff.ToString();
            }

            DecimalValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
            RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));

            // When the browser confirm returns false, the postback is cancelled and
            // DeleteButton_Click never runs.
            DeleteButton.OnClientClick = 
                string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteAward.Text"));
        }

        protected void EditButton_Click(object sender, ImageClickEventArgs e) {
            NonEditModePlaceHolder.Visible = false;
            EditButton.Visible = false;
            EditModePlaceHolder.Visible = true;
            SaveButton.Visible = true;
        }

        protected void SaveButton_Click(object sender, ImageClickEventArgs e) {
            // Creates a new award when none is bound. The campaign item is fetched again by id,
            // not taken from View.CampaignItem.
            var awardObject = (DataSource != null ? (AmountOffOrderTotalAward) DataSource : new AmountOffOrderTotalAward());
            var campaignItem = CampaignItem.All().Where(x => x.CampaignItemId == CampaignItemId).SingleOrDefault();
            awardObject.AmountOff = decimal.Parse(AmountOffOrderTotalText.Text);
            awardObject.CampaignItem = campaignItem;
            awardObject.Save();
            // The redirect turns the postback into a fresh GET, so the placeholders return to
            // their read-only visibility.
            Page.Response.Redirect(Page.Request.Url.ToString());
        }

        protected void DeleteButton_Click(object sender, ImageClickEventArgs e) {
            if (AwardId != 0) {
                var award = Award.All().Where(x => x.AwardId == AwardId).SingleOrDefault();
                award.Delete();
            }
            Page.Response.Redirect(Page.Request.Url.ToString());
        }
    }
}
