/*
 * Shows and edits the amount of an amount-off-order-lines award for a campaign item, with the
 * award held in DataSource. Page_Load copies a positive amount into both the read-only label and
 * the edit text box, and sets the validator and delete-confirmation messages. The Edit button
 * switches to the edit controls. Save and Delete write to storage and then redirect to the same
 * URL, so the page rebuilds from stored data. CreateObjectFromDataSource saves the DataSource
 * award directly, filling in a campaign item, an amount and a name first.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Views.Marketing;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Awards
{
  using global::ZenvaLix.Presentation.Web;

  public class AmountOffOrderLinesUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
  {
        protected PlaceHolder NonEditModePlaceHolder;
        protected Label AmountOffOrderLinesLabel;
        protected PlaceHolder EditModePlaceHolder;
        protected TextBox AmountOffOrderLinesText;
        protected RegularExpressionValidator DecimalValidator;
        protected RequiredFieldValidator RequiredValidator;
        protected ImageButton EditButton;
        protected ImageButton SaveButton;
        protected ImageButton DeleteButton;

        public int AwardId
        {
            get
            {
                // Yields 0 when no DataSource is set, and DeleteButton_Click treats 0 as nothing
                // to delete. The cast is to the Award base type, not to the amount-off subtype.
                return DataSource != null ? ((Award)DataSource).AwardId : 0;                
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
        /// Links the award to the view's campaign item and clamps amounts below 1 to 0 (0.5 becomes
        /// 0, while 1.5 stays). It replaces a null name with an empty string, saves, and returns
        /// the same object. DataSource must be an AmountOffOrderLinesAward, or the cast throws.
        /// </summary>
        public object CreateObjectFromDataSource()
        {
            ((AmountOffOrderLinesAward)DataSource).CampaignItem = View.CampaignItem;
            if(((AmountOffOrderLinesAward)DataSource).AmountOff < 1)
                ((AmountOffOrderLinesAward)DataSource).AmountOff = 0;

            if (string.IsNullOrEmpty(((AmountOffOrderLinesAward)DataSource).Name))
                ((AmountOffOrderLinesAward)DataSource).Name = "";
            
            ((AmountOffOrderLinesAward)DataSource).Save();
            return DataSource;
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // The direct cast needs DataSource to be set before load. With an amount of 0 or less,
            // the label and text box keep the values the markup gives them.
            var award = (AmountOffOrderLinesAward) DataSource;
            if(award.AmountOff > 0)
            {
                AmountOffOrderLinesLabel.Text = award.AmountOff.ToString();
                AmountOffOrderLinesText.Text = award.AmountOff.ToString();
            }
            // Both validators show the same localized message.
            DecimalValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
            RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
            // The browser confirm returns false on cancel, which stops the postback, so
            // DeleteButton_Click runs only after the user confirms.
            DeleteButton.OnClientClick =
                string.Format("return confirm('{0}');",GetLocalResourceObject("AreYouSureDeleteAward.Text")); 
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
            // With no DataSource, a new award object is built and saved instead of updating an
            // existing one.
            AmountOffOrderLinesAward awardToUpdate = DataSource == null
                                                               ? new AmountOffOrderLinesAward()
                                                               : (AmountOffOrderLinesAward) DataSource;
            // Reloads the campaign item by id rather than reusing View.CampaignItem. If no item
            // matches, SingleOrDefault gives null.
            CampaignItem campaignItem =
                CampaignItem.All().Where(x => x.CampaignItemId == CampaignItemId).SingleOrDefault();

            // decimal.Parse throws a FormatException on text that is not numeric, so the
            // validators must have passed.
            awardToUpdate.AmountOff = decimal.Parse(AmountOffOrderLinesText.Text);
            awardToUpdate.CampaignItem = campaignItem;
            awardToUpdate.Save();

            // Passing true ends the current response, so nothing after this runs, and the reloaded
            // page opens in display mode again.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        protected void DeleteButton_Click(object sender, ImageClickEventArgs e)
        {
            if(AwardId != 0)
            {
                // Looks the award up again by id before deleting it.
                Award awardToDelete = Award.All().Where(x => x.AwardId==AwardId).SingleOrDefault();
                awardToDelete.Delete();
            }

            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }


    }
}
