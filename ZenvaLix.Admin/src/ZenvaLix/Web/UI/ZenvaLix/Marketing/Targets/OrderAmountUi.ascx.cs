/*
 * Edits a campaign target that sets a minimum order amount. New creates and saves an
 * OrderAmountTarget for the current campaign item and hands it back as DataSource. Page_Load fills
 * the label and text box only on the first request. Save parses the entered amount, stores it and
 * switches back to read mode without reloading. Delete removes the stored target by id and reloads
 * the page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Marketing;
using ZenvaLix.Presentation.Views.Marketing;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    public class OrderAmountUi : ViewEnabledControl<IEditCampaignItemView>, ITargetUi, IConfigurable
    {
        protected Localize Localize1;
        protected PlaceHolder NonEditModePlaceHolder;
        protected Label MinOrderAmountLabel;
        protected PlaceHolder EditModePlaceHolder;
        protected TextBox MinOrderAmountText;
        protected RegularExpressionValidator DecimalValidator;
        protected RequiredFieldValidator RequiredValidator;
        protected ImageButton EditButton;
        protected ImageButton SaveButton;
        protected ImageButton DeleteButton;

        /// <summary>
        /// Returns 0 when no target is bound. DeleteButton_Click uses 0 to skip the delete.
        /// </summary>
        public int TargetId
        {
            get
            {
                if (this.DataSource == null)
                {
                    return 0;
                }

                return ((Target)this.DataSource).TargetId;
            }
        }

        public int CampaignItemId
        {
            get { return this.View.CampaignItem.CampaignItemId; }
        }

        public object DataSource { get; set; }
        /// <summary>
        /// Unlike the other target editors, this does not redirect after saving the new target, so
        /// the caller gets it back on the same request.
        /// </summary>
        public object New()
        {
            DataSource = new OrderAmountTarget();
            ((OrderAmountTarget)DataSource).EnabledForDisplay = this.EnabledForDisplay;
            ((OrderAmountTarget)DataSource).EnabledForApply = this.EnabledForApply;
            ((OrderAmountTarget)DataSource).CampaignItem = this.View.CampaignItem;
            //This is workaround because this decimal can not be null or empty.
            if (((OrderAmountTarget)DataSource).MinAmount < 1)
            {
                ((OrderAmountTarget)DataSource).MinAmount = 0;
            }
            ((OrderAmountTarget)DataSource).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only on the first load, so values typed into the text box are not overwritten before
            // SaveButton_Click reads them on postback.
            if (!IsPostBack)
            {
                var orderAmountTarget = ((OrderAmountTarget)DataSource);
                // A zero amount, the value a new target is saved with, leaves both fields as the
                // markup set them instead of showing "0".
                if (orderAmountTarget.MinAmount > 0)
                {
                    MinOrderAmountLabel.Text = orderAmountTarget.MinAmount.ToString();
                    MinOrderAmountText.Text = orderAmountTarget.MinAmount.ToString();
                }

                // Both validators share the same localized message about entering only numbers.
                this.DecimalValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
                this.RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));

                DeleteButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
            }
        }

        protected void EditButton_Click(object sender, ImageClickEventArgs e)
        {
            ToggleEditor();
        }

        void ToggleEditor()
        {
            NonEditModePlaceHolder.Visible = !NonEditModePlaceHolder.Visible;
            EditButton.Visible = !EditButton.Visible;
            EditModePlaceHolder.Visible = !EditModePlaceHolder.Visible;
            SaveButton.Visible = !SaveButton.Visible;
        }

        /// <summary>
        /// decimal.Parse uses the current culture and throws on text it can't read, so it depends
        /// on the validators having rejected empty or non-numeric input first.
        /// </summary>
        protected void SaveButton_Click(object sender, ImageClickEventArgs e)
        {
            var orderAmountTarget = ((OrderAmountTarget)DataSource);
            orderAmountTarget.MinAmount = decimal.Parse(MinOrderAmountText.Text);
            orderAmountTarget.Save();

            // Shows the typed text, sanitized, rather than re-formatting the parsed decimal, then
            // returns to read mode with no redirect.
            MinOrderAmountLabel.Text = this.TextSanitizer.SanitizeOutput(MinOrderAmountText.Text);
            ToggleEditor();
        }

        /// <summary>
        /// Loads the target fresh by id before deleting. The page is reloaded even when no target
        /// was bound.
        /// </summary>
        protected void DeleteButton_Click(object sender, ImageClickEventArgs e)
        {
            if (TargetId != 0)
            {
                var target = Target.Get(TargetId);
                target.Delete();
            }
            this.Page.Response.Redirect(this.Page.Request.Url.ToString());

        }

        public bool EnabledForDisplay
        {
            get;
            set;
        }

        public bool EnabledForApply
        {
            get;
            set;
        }
    }
}
