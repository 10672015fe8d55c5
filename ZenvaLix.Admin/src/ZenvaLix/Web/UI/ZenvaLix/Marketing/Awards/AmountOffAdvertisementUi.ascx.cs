/*
 * Shows and edits the AmountOff value of an AmountOffOrderLinesAward that belongs to the host
 * view's campaign item. Page_Load casts DataSource without a null check, so the host must set it,
 * or call New to create and save an award, before the page loads. Page_Load fills the read-only
 * label and the text box. EditButton and SaveButton switch between the two modes through
 * ToggleEditor, and DeleteButton removes the award and reloads the page.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Marketing;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards
{
    public partial class AmountOffOrderLinesUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        /// <summary>
        /// Returns 0 when no award is attached, which DeleteButton_Click takes to mean there is
        /// nothing to delete; otherwise it reads the id through the Award base type.
        /// </summary>
        public int AwardId
        {
            get
            {
                if (DataSource == null)
                {
                    return 0;
                }
                return ((Award)DataSource).AwardId;
            }
        }

        public int CampaignItemId
        {
            get
            {
                return base.View.CampaignItem.CampaignItemId;
            }
        }

        public object DataSource { get; set; }
        /// <summary>
        /// Creates the award and links it to the view's campaign item. An amount below 1 (such as
        /// 0.5 or -3) becomes 0 and a null name becomes an empty string. It then saves, so the
        /// award exists before it is stored in DataSource and returned.
        /// </summary>
        public object New()
        {
            DataSource = new AmountOffOrderLinesAward();
            ((AmountOffOrderLinesAward)DataSource).CampaignItem = View.CampaignItem;
            if (((AmountOffOrderLinesAward)DataSource).AmountOff < 1)
            {
                ((AmountOffOrderLinesAward)DataSource).AmountOff = 0;
            }
            if (string.IsNullOrEmpty(((AmountOffOrderLinesAward)DataSource).Name))
            {
                ((AmountOffOrderLinesAward)DataSource).Name = "";
            }
            ((AmountOffOrderLinesAward)DataSource).Save();
            return DataSource;
        }

        /// <summary>
        /// Runs on every request, postbacks included, so the label and the text box are refilled
        /// from the award each time.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            var settings = (AmountOffOrderLinesAward) DataSource;

            AmountOffOrderLinesLabel.Text = TextSanitizer.SanitizeOutput(settings.AmountOff.ToString());

            AmountOffOrderLinesText.Text = TextSanitizer.SanitizeOutput(settings.AmountOff.ToString());

            DecimalValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));

            RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));

            // The browser's confirm returns false on Cancel, which stops the postback, so
            // DeleteButton_Click is not raised.
            DeleteButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteAward.Text"));
        }

        protected void EditButton_Click(object sender, ImageClickEventArgs e)
        {
            ToggleEditor();
        }

        /// <summary>
        /// Flips all four controls, so read mode and edit mode stay exclusive as long as they start
        /// opposite; two calls restore the starting state.
        /// </summary>
        private void ToggleEditor()
        {
            NonEditModePlaceHolder.Visible = !NonEditModePlaceHolder.Visible;
            EditButton.Visible = !EditButton.Visible;
            EditModePlaceHolder.Visible = !EditModePlaceHolder.Visible;
            SaveButton.Visible = !SaveButton.Visible;
        }

        protected void SaveButton_Click(object sender, ImageClickEventArgs e)
        {
            var award = (DataSource == null) ? new AmountOffOrderLinesAward() : (AmountOffOrderLinesAward)DataSource;
            var campaignItem = View.CampaignItem;

            // decimal.Parse uses the current culture and throws FormatException on text that is
            // not a number.
            award.AmountOff = decimal.Parse(AmountOffOrderLinesText.Text);
            award.CampaignItem = campaignItem;
            award.Save();

            AmountOffOrderLinesLabel.Text = TextSanitizer.SanitizeOutput(AmountOffOrderLinesText.Text);

           ToggleEditor();
        }

        protected void DeleteButton_Click(object sender, ImageClickEventArgs e)
        {

            if (AwardId != 0)
            {
                Award.All().Where(x => x.AwardId == AwardId).SingleOrDefault().Delete();
            }
            // Passing true ends the response after redirecting to the same URL, so the reloaded
            // page no longer shows the deleted award.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
