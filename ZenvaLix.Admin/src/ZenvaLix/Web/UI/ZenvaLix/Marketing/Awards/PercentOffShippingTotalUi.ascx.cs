/*
 * Shows and edits a percent-off award on the shipping total for a campaign item. DataSource holds
 * the award, and New creates one, links it to the view's campaign item and saves it. Page_Load
 * fills the label, the text box, the validator messages and the delete confirmation on every
 * request. The edit button swaps the read-only and edit placeholders. Save parses the box, stores
 * the award against the view's campaign item, refreshes the label and swaps back. Delete removes a
 * stored award and reloads the page.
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
    public partial class PercentOffShippingTotalUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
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
        /// Creates a PercentOffShippingTotalAward, links it to the view's campaign item, saves it
        /// with an empty name and makes it the DataSource.
        /// </summary>
        public object New()
        {
            DataSource = new PercentOffShippingTotalAward();
            (DataSource as PercentOffShippingTotalAward).CampaignItem = View.CampaignItem;

            //default values
            if (String.IsNullOrEmpty((DataSource as PercentOffShippingTotalAward).Name))
            {
                (DataSource as PercentOffShippingTotalAward).Name = "";
            }

            (DataSource as PercentOffShippingTotalAward).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // DataSource must already hold a PercentOffShippingTotalAward. This runs on postbacks
            // too and resets the text box from the stored value each time.
            var campaignItem = ((PercentOffShippingTotalAward)DataSource);
            // P0 shows no decimals: a PercentOff of 7.4 becomes 0.074 and displays as 7%, while
            // the text box still shows 7.4.
            PercentOffShippingTotalLabel.Text = (campaignItem.PercentOff / 100).ToString("P0");
            PercentOffShippingTotalText.Text = campaignItem.PercentOff.ToString();
            PercentOffRangeValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
            RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
            // The browser's confirm dialog cancels the postback when the user declines.
            DeleteButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteAward.Text"));

        }


        protected void EditButton_Click(object sender, ImageClickEventArgs e)
        {
            ToggleEditor();
        }

        /// <summary>
        /// Each call flips all four controls, so edit and save must alternate to keep one mode
        /// visible at a time.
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
            var awardEntity = DataSource == null ? new PercentOffShippingTotalAward() : (PercentOffShippingTotalAward)DataSource;
            var campaignItemEntity = View.CampaignItem;

            // Decimal.Parse uses the current culture and throws on text it cannot read.
            awardEntity.PercentOff = Decimal.Parse(PercentOffShippingTotalText.Text);
            awardEntity.CampaignItem = campaignItemEntity;

            awardEntity.Save();
            // The label is recomputed from the posted text with the same P0 rounding as Page_Load.
            PercentOffShippingTotalLabel.Text = (Convert.ToDecimal(PercentOffShippingTotalText.Text) / 100).ToString("P0");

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
