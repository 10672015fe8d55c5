/*
 * Shows and edits a percent-off award on the order total for a campaign item. DataSource holds the
 * award, and New creates one, links it to the view's campaign item and saves it. Page_Load fills
 * the label, the text box, the validator messages and the delete confirmation on every request.
 * The edit button swaps the label and the edit area. Save parses the box, stores the award against
 * the view's campaign item, refreshes the label and swaps back. Delete removes a stored award and
 * reloads the page.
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
    public partial class PercentOffOrderTotalUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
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
        /// Creates a new instance of a <see cref="PercentOffOrderTotalAward"/> and initializes the <see cref="DataSource"/> property.
        /// </summary>
        public object New()
        {
            // The new award is saved at once with an empty name, so it is in storage before any
            // edit.
            DataSource = new PercentOffOrderTotalAward();
            (DataSource as PercentOffOrderTotalAward).CampaignItem = View.CampaignItem;

            //default values
            if (String.IsNullOrEmpty((DataSource as PercentOffOrderTotalAward).Name))
            {
                (DataSource as PercentOffOrderTotalAward).Name = "";
            }

            (DataSource as PercentOffOrderTotalAward).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // DataSource must already hold a PercentOffOrderTotalAward. With no IsPostBack test,
            // this runs on postbacks too and resets the text box from the stored PercentOff each
            // time.
            var campaignItem = ((PercentOffOrderTotalAward)DataSource);

            // PercentOff is a whole percent: 7.5 / 100 = 0.075, which P2 shows as 7.50% in en-US.
            PercentOffOrderTotalLabel.Text = (campaignItem.PercentOff / 100).ToString("P2");
            PercentOffOrderTotalText.Text = campaignItem.PercentOff.ToString();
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
        /// Each call flips all four controls, so edit and save must alternate to keep the read-only
        /// and edit states apart.
        /// </summary>
        private void ToggleEditor()
        {
            // Here the label itself is hidden while editing, not a surrounding placeholder.
            PercentOffOrderTotalLabel.Visible = !PercentOffOrderTotalLabel.Visible;
            EditButton.Visible = !EditButton.Visible;

            EditModePlaceHolder.Visible = !EditModePlaceHolder.Visible;
            SaveButton.Visible = !SaveButton.Visible;
        }

        protected void SaveButton_Click(object sender, ImageClickEventArgs e)
        {
            
            // A null DataSource falls back to a fresh award object.
            var awardEntity = DataSource == null ? new PercentOffOrderTotalAward() : (PercentOffOrderTotalAward)DataSource;
            // The campaign item is taken from the view as it is, not fetched again by id.
            var campaignItemEntity = View.CampaignItem;

            // Decimal.Parse uses the current culture and throws on text it cannot read.
            awardEntity.PercentOff = Decimal.Parse(PercentOffOrderTotalText.Text);
            awardEntity.CampaignItem = campaignItemEntity;

            awardEntity.Save();
            // The label is rebuilt from the value just stored on the entity, not from the raw
            // text.
            PercentOffOrderTotalLabel.Text = (awardEntity.PercentOff / 100).ToString("P2");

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
