/*
 * Edits one percent-off-shipping award inside a campaign item editor. Page_Load fills a read-only
 * label and an edit text box from the award held in DataSource, and EditButton switches to edit
 * mode. SaveButton and DeleteButton write to the store and then reload the same URL.
 * CreateObjectFromDataSource saves the bound award with defaults instead of form input. DataSource
 * is the state shared by all handlers and is cast to the concrete award type wherever it is used.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Marketing;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Awards
{
    public class PercentOffShippingTotalUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        #region Public Properties
        /// <summary>
        /// Returns 0 when nothing is bound, and DeleteButton_Click takes that 0 to mean there is no
        /// stored award to delete.
        /// </summary>
        public int AwardId
        {
            get { return DataSource != null ? ((Award)DataSource).AwardId : 0; }
        }

        public int CampaignItemId
        {
            get { return base.View.CampaignItem.CampaignItemId; }
        }

        public object DataSource { get; set; }
        #endregion

        #region Controls
        protected PlaceHolder NonEditModePlaceHolder;
        protected Label PercentOffShippingTotalLabel;
        protected PlaceHolder EditModePlaceHolder;
        protected TextBox PercentOffShippingTotalText;
        protected RangeValidator PercentOffRangeValidator;
        protected RequiredFieldValidator RequiredValidator;
        protected ImageButton EditButton;
        protected ImageButton SaveButton;
        protected ImageButton DeleteButton;
        #endregion Controls

        public TargetAwardType TargetAwardType { get; set; }

        public object CreateObjectFromDataSource()
        {
            ((PercentOffShippingTotalAward)DataSource).CampaignItem = View.CampaignItem;
            // Any value below 1 becomes 100, so an award with PercentOff 0 or 0.5 is saved as 100
            // percent off shipping.
            if (((PercentOffShippingTotalAward)DataSource).PercentOff < 1)
            {
                ((PercentOffShippingTotalAward)DataSource).PercentOff = 100;
            }
            // A null name is stored as an empty string; an empty name stays as it is.
            if(String.IsNullOrEmpty(((PercentOffShippingTotalAward)DataSource).Name))
            {
                ((PercentOffShippingTotalAward)DataSource).Name = "";
            }
            ((PercentOffShippingTotalAward)DataSource).Save();
            return DataSource;
        }

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            var dataSource = (PercentOffShippingTotalAward)DataSource;
            // When the value is negative, the label and the text box keep their markup text.
            if (dataSource.PercentOff >=0)
            {
                PercentOffShippingTotalLabel.Text = dataSource.PercentOff.ToString();
                PercentOffShippingTotalText.Text = dataSource.PercentOff.ToString();
            }
            PercentOffRangeValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
            RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
            // The confirm result is returned, so cancelling the browser dialog stops the postback.
            DeleteButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteAward.Text"));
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
            // When nothing is bound a new award is created, so this handler also covers the add
            // case.
            var savedAward = DataSource == null ? new PercentOffShippingTotalAward() : (PercentOffShippingTotalAward)DataSource;

            // The campaign item is reloaded by id; SingleOrDefault gives null when none matches
            // and throws when more than one does.
            var campaignItem = CampaignItem.All().Where(x => x.CampaignItemId == this.CampaignItemId).SingleOrDefault();

            savedAward.PercentOff = decimal.Parse(PercentOffShippingTotalText.Text);
            savedAward.CampaignItem = campaignItem;
            savedAward.Save();

            // Redirecting to the current URL with endResponse true ends this request and loads the
            // page afresh, which also puts the control back in non-edit mode.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        protected void DeleteButton_Click(object sender, ImageClickEventArgs e)
        { 
            if(AwardId != 0)
            {
                var award = Award.All().Where(x => x.AwardId == this.AwardId).SingleOrDefault();
                award.Delete();
            }

            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
        #endregion
    }
}
