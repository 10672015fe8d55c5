/*
 * Shows and edits a percent-off award on order lines for a campaign item. DataSource holds the
 * award, and New creates one, links it to the view's campaign item and saves it. On the first
 * request Page_Load fills the read-only label, the text box, the validator messages and the delete
 * confirmation. The edit button swaps the read-only and edit parts. Save parses the box, stores
 * the award against the campaign item fetched by id, refreshes the label and swaps back. Delete
 * removes a stored award and reloads the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Content;
using ZenvaLix.Search;
using ZenvaLix.Search.Definitions;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards
{
    public partial class PercentOffOrderLinesUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        /// <summary>
        /// Zero means there is no award, and DeleteButton_Click uses it to skip deletion.
        /// </summary>
        public int AwardId
        {
            get
            {
                if (DataSource == null)
                {
                    return 0;
                }

                return (DataSource as Award).AwardId;
            }
        }

        public int CampaignItemId
        {
            get { return ((IEditCampaignItemView)this.View).CampaignItem.CampaignItemId; }
        }

        /// <summary>
        /// The datasource of this control
        /// </summary>
        public object DataSource { get; set; }

        /// <summary>
        /// Creates a new instance of a <see cref="PercentOffOrderLinesAward"/> and initializes the <see cref="DataSource"/> property.
        /// </summary>
        public object New()
        {
            // The new award is saved at once with an empty name, so it is in storage before the
            // user changes any value.
            DataSource = new PercentOffOrderLinesAward();
            (DataSource as PercentOffOrderLinesAward).CampaignItem = View.CampaignItem;

            //default values
            if (String.IsNullOrEmpty((DataSource as PercentOffOrderLinesAward).Name))
            {
                (DataSource as PercentOffOrderLinesAward).Name = "";
            }

            (DataSource as PercentOffOrderLinesAward).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // DataSource must already hold a PercentOffOrderLinesAward, because its PercentOff is
            // read below.
            var campaignItem = ((PercentOffOrderLinesAward)DataSource);
            // The fields are filled only on the first request, so a postback keeps the value the
            // user typed.
            if (!Page.IsPostBack)
            {
                // PercentOff is a whole percent, divided by 100 before P2 formatting: 15 becomes
                // 0.15 and shows as 15.00% in en-US.
                PercentOffOrderLinesLabel.Text = (campaignItem.PercentOff / 100).ToString("P2");
                PercentOffOrderLinesText.Text = campaignItem.PercentOff.ToString();
                PercentOffRangeValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
                RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
                // The browser's confirm dialog cancels the postback when the user declines.
                DeleteButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteAward.Text"));
            }
        }


        protected void EditButton_Click(object sender, ImageClickEventArgs e)
        {
            ToggleEditor();
        }

        /// <summary>
        /// Each call flips all four controls, so the calls must alternate: edit shows the text box
        /// and save button, and save hides them again.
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
          
            // A null DataSource falls back to a fresh award object.
            var awardEntity = DataSource == null ? new PercentOffOrderLinesAward() : (PercentOffOrderLinesAward)DataSource;

            // Decimal.Parse uses the current culture and throws on text it cannot read.
            awardEntity.PercentOff = Decimal.Parse(PercentOffOrderLinesText.Text);
            // The campaign item is fetched again by the view's id rather than taken directly from
            // the view.
            awardEntity.CampaignItem = CampaignItem.Get(CampaignItemId);

            awardEntity.Save();
            // The label is recomputed from the posted text, which is the value that was just
            // saved.
            PercentOffOrderLinesLabel.Text = (Convert.ToDecimal(PercentOffOrderLinesText.Text) / 100).ToString("P2");

            ToggleEditor();
        }


        protected void DeleteButton_Click(object sender, ImageClickEventArgs e)
        {
            if (AwardId != 0)
            {
                Award.Get(AwardId).Delete();
            }
            // Redirecting to the current URL reloads the page without the removed award; true ends
            // the current response here.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
