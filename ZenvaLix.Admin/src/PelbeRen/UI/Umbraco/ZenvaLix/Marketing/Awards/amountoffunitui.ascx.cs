/*
 * Edits one amount-off-per-unit award that belongs to a campaign item. Page_Load fills the
 * read-only label and the edit box from the DataSource award, and sets the localized validator and
 * delete-confirm texts. The Edit button swaps to edit mode. Save parses the text, attaches the
 * campaign item looked up by id, saves and reloads the page by redirect. Delete removes the award
 * by id and redirects. CreateObjectFromDataSource is the IConfigurable path, which saves the
 * DataSource award directly against the view's campaign item.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Extensions;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Awards
{
    public class AmountOffUnitUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        protected PlaceHolder NonEditModePlaceHolder;
        protected Label AmountOffUnitLabel;
        protected PlaceHolder EditModePlaceHolder;
        protected TextBox AmountOffUnitText;
        protected RegularExpressionValidator DecimalValidator;
        protected RequiredFieldValidator RequiredValidator;
        protected ImageButton EditButton;
        protected ImageButton SaveButton;
        protected ImageButton DeleteButton;

        public int AwardId
        {
            // Gives 0 when no DataSource is set, and DeleteButton_Click treats 0 as nothing to
            // delete.
            get { return DataSource != null ? ((Award)DataSource).AwardId : 0; }
        }

        public int CampaignItemId
        {
            get { return View.CampaignItem.CampaignItemId; }
        }

        #region IConfigurable Members

        public object DataSource { get; set; }

        public TargetAwardType TargetAwardType { get; set; }

        public object CreateObjectFromDataSource()
        {
            ((AmountOffUnitAward)DataSource).CampaignItem = View.CampaignItem;

            // Any amount below 1, negatives included, is stored as 0. For example, 0.5 becomes 0,
            // while 1.25 is kept.
            if (((AmountOffUnitAward)DataSource).AmountOff < 1) ((AmountOffUnitAward)DataSource).AmountOff = 0;
            // A null name is replaced with an empty string before saving.
            if (string.IsNullOrEmpty(((Award)DataSource).Name)) ((Award)DataSource).Name = "";
            ((AmountOffUnitAward)DataSource).Save();

            return DataSource;
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            AmountOffUnitAward dataSource = ((AmountOffUnitAward)DataSource);
            // Only a positive amount is copied to the controls. With 0, the label and text box
            // keep their markup values.
            if (dataSource.AmountOff > 0)
            {
                AmountOffUnitLabel.Text = dataSource.AmountOff.ToString();
                AmountOffUnitText.Text = dataSource.AmountOff.ToString();
            }
            // Both validators show the same localized message.
            DecimalValidator.ErrorMessage = String.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
            RequiredValidator.ErrorMessage = String.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
            // The confirm dialog's return value decides whether the delete postback happens.
            DeleteButton.OnClientClick = String.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteAward.Text"));
        }

        protected void EditButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            NonEditModePlaceHolder.Visible = false;
            EditButton.Visible = false;
            EditModePlaceHolder.Visible = true;
            SaveButton.Visible = true;
        }

        protected void SaveButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            //Update or add
            AmountOffUnitAward amountOffUnit = DataSource == null ? new AmountOffUnitAward() : ((AmountOffUnitAward)DataSource);
            // Reloads the campaign item by id rather than using View.CampaignItem. It is null if
            // no item matches.
            CampaignItem campaignItem = CampaignItem.All().Where(x => x.CampaignItemId == CampaignItemId).SingleOrDefault();
            // decimal.Parse reads the text using the current culture's number format.
            amountOffUnit.AmountOff = decimal.Parse(AmountOffUnitText.Text);
            amountOffUnit.CampaignItem = campaignItem;
            amountOffUnit.Save();

            // Redirecting to the same URL rebuilds the control from saved data. The true argument
            // ends the response, so nothing after this runs.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        protected void DeleteButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (AwardId != 0)
            {
                Award award = Award.All().Where(x => x.AwardId == AwardId).SingleOrDefault();
                award.Delete();
            }
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
