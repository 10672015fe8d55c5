/*
 * Edits one percent-off award inside a campaign item editor, switching between a read-only label
 * and an editable text box. DataSource holds the award and must be set before Page_Load, which
 * reads it without checking for null. CreateObjectFromDataSource attaches the award to the view's
 * campaign item, normalizes its percent and name, and saves it. Edit only swaps which placeholders
 * and buttons are visible. Save parses the text box into the award, saves it and reloads the same
 * URL. Delete removes the award by id and reloads.
 */
using System;
using System.Linq;
using System.Web.UI;

using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Web;
using NHibernate;
using NHibernate.Linq;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Awards
{
    public partial class PercentOffOrderLinesUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        /// <summary>
        /// Is 0 when DataSource is null, which DeleteButton_Click treats as nothing to delete.
        /// </summary>
        public int AwardId { get { return DataSource != null ? ((Award)DataSource).AwardId : 0; } }
        /// <summary>
        /// Reads through View.CampaignItem, so the view must already have a campaign item.
        /// </summary>
        public int CampaignItemId { get { return View.CampaignItem.CampaignItemId; } }
        public Object DataSource { get; set; }
        public TargetAwardType TargetAwardType { get; set; }

        /// <summary>
        /// Casts DataSource to PercentOffOrderLinesAward, so any other type throws
        /// InvalidCastException. It returns the same object it saved.
        /// </summary>
        public object CreateObjectFromDataSource()
        {
            ((Award)(PercentOffOrderLinesAward)DataSource).CampaignItem = View.CampaignItem;
            // Anything below 1 becomes 0. For example, 0.5 and -3 both become 0, while 1 and 25
            // are kept.
            if (((PercentOffOrderLinesAward)DataSource).PercentOff < 1) ((PercentOffOrderLinesAward)DataSource).PercentOff = 0;
            // Turns a null name into an empty string before the save.
            if (string.IsNullOrEmpty(((Award)(PercentOffOrderLinesAward)DataSource).Name)) ((Award)(PercentOffOrderLinesAward)DataSource).Name = "";
            ((PercentOffOrderLinesAward)DataSource).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            PercentOffOrderLinesAward person = (PercentOffOrderLinesAward)DataSource;
            // A negative percent leaves both controls as they are.
            if (person.PercentOff >= 0)
            {
                PercentOffOrderLinesLabel.Text = person.PercentOff.ToString();
                PercentOffOrderLinesText.Text = person.PercentOff.ToString();
            }

            // Both validators get the same localized text. Formatting with "{0}" turns the
            // resource object into a string, and a missing resource gives an empty string.
            PercentOffRangeValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
            RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterNumberBetween.Text"));
            // When the user cancels, confirm returns false, which stops the postback, so
            // DeleteButton_Click runs only after the user agrees.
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
            // With no DataSource, Save creates a new award instead of editing one.
            PercentOffOrderLinesAward person = DataSource == null ? new PercentOffOrderLinesAward() : (PercentOffOrderLinesAward)DataSource;
            // Reloads the campaign item by id from the store. SingleOrDefault gives null when no
            // item matches and throws when more than one does.
            CampaignItem campaignItem = CampaignItem.All().Where(x => x.CampaignItemId == CampaignItemId).SingleOrDefault();

            // decimal.Parse uses the current culture and throws FormatException on text that is
            // not a number.
            person.PercentOff = decimal.Parse(PercentOffOrderLinesText.Text);
            person.CampaignItem = campaignItem;
            person.Save();

            // Passing true ends the current response. The reload shows the saved value in display
            // mode again.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        protected void DeleteButton_Click(object sender, ImageClickEventArgs e)
        {
            // An AwardId of 0 skips the delete, so the page only reloads.
            if (AwardId != 0)
            {
                var award = Award.All().Where(x => x.AwardId == AwardId).SingleOrDefault();
                award.Delete();
            }

            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
