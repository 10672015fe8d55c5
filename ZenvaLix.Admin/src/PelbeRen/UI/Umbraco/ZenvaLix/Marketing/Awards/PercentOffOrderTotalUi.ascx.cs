/*
 * Shows and edits the percent-off value of an order-total discount award inside a campaign item
 * editor. A read-only label and a validated text box are switched by visibility. DataSource holds
 * the bound award, and Page_Load copies its value into both controls and sets the localized
 * validator and delete-confirmation messages. Save writes the parsed text into the bound award, or
 * into a new one if none is bound, then saves and reloads the page. Delete removes the award only
 * when it has an id.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;


namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Awards
{
    public class PercentOffOrderTotalUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        protected PlaceHolder NonEditModePlaceHolder;
        protected Label PercentOffOrderTotalLabel;
        protected PlaceHolder EditModePlaceHolder;
        protected TextBox PercentOffOrderTotalText;
        protected RangeValidator PercentOffRangeValidator;
        protected RequiredFieldValidator RequiredValidator;
        protected ImageButton EditButton;
        protected ImageButton SaveButton;
        protected ImageButton DeleteButton;

        /// <summary>
        /// Gives 0 when nothing is bound, and DeleteButton_Click treats 0 as nothing to delete.
        /// </summary>
        public int AwardId { get { return DataSource != null ? ((Award)DataSource).AwardId : 0; } }
        public int CampaignItemId { get { return View.CampaignItem.CampaignItemId; } }
        public object DataSource { get; set; }
        public TargetAwardType TargetAwardType { get; set; }

        /// <summary>
        /// Casts DataSource, so it must be a PercentOffOrderTotalAward. Links the award to the
        /// view's campaign item and saves the same object before returning it. A percent below 1,
        /// such as 0.5 or -3, becomes 0, and a null name becomes an empty string.
        /// </summary>
        public object CreateObjectFromDataSource()
        {
            ((PercentOffOrderTotalAward)DataSource).CampaignItem = View.CampaignItem;
            if (((PercentOffOrderTotalAward)DataSource).PercentOff < 1)
                ((PercentOffOrderTotalAward)DataSource).PercentOff = 0;
            if (String.IsNullOrEmpty(((PercentOffOrderTotalAward)DataSource).Name))
                ((PercentOffOrderTotalAward)DataSource).Name = "";
            ((PercentOffOrderTotalAward)DataSource).Save();
            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The cast and the property read assume DataSource was bound before the page loads.
            var percentOfAward = (PercentOffOrderTotalAward)DataSource;
            // A negative value leaves both controls with their markup text.
            if (percentOfAward.PercentOff >= 0)
            {
                PercentOffOrderTotalLabel.Text = percentOfAward.PercentOff.ToString();
                PercentOffOrderTotalText.Text = percentOfAward.PercentOff.ToString();
            }

            PercentOffRangeValidator.ErrorMessage = String.Format("{0}",
                                                            GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
            RequiredValidator.ErrorMessage = String.Format("{0}",
                                                            GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
            // The localized text goes inside a JavaScript string literal, and a false result from
            // confirm cancels the postback.
            DeleteButton.OnClientClick = String.Format("return confirm('{0}');",
                                                       GetLocalResourceObject("AreYouSureDeleteAward.Text"));
        }

        protected void EditButton_Click(object sender, ImageClickEventArgs e)
        {
            NonEditModePlaceHolder.Visible = false;
            EditButton.Visible = false;
            EditModePlaceHolder.Visible = true;
            SaveButton.Visible = true;
        }

        protected void SaveButton_Click(object sender, ImageClickEventArgs e)
        {
            // With nothing bound, a new award is created, so the same button both adds and
            // updates.
            var award = DataSource == null
                            ? new PercentOffOrderTotalAward()
                            : ((PercentOffOrderTotalAward)DataSource);
            // SingleOrDefault gives null when no campaign item has this id and throws if more than
            // one does.
            CampaignItem campItem = CampaignItem.All().Where(x => x.CampaignItemId == CampaignItemId).
                SingleOrDefault();

            // decimal.Parse uses the current culture and throws FormatException on non-numeric
            // text.
            award.PercentOff = decimal.Parse(PercentOffOrderTotalText.Text);
            award.CampaignItem = campItem;
            award.Save();
            // Redirecting to the same URL with endResponse true stops this request, so the browser
            // reloads the page from saved data.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        protected void DeleteButton_Click(object sender, ImageClickEventArgs e)
        {
            if (AwardId != 0)
            {
                var award = Award.All().Where(x => x.AwardId == AwardId).SingleOrDefault();
                award.Delete();
            }
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
