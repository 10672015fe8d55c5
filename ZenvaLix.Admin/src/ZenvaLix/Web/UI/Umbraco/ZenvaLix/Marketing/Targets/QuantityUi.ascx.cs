/*
 * Editor for a campaign quantity target: a minimum quantity that applies either to the whole order
 * or to single order lines. The host supplies the target through DataSource, or calls New to
 * create and save a default one. Page_Load fills the read-only summary, the text box and the scope
 * drop-down from that target on every load. The edit, save and delete buttons switch between read
 * and edit mode, persist the changes, or remove the target and reload the page.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using static ZenvaLix.Presentation.Resources.Images;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Marketing;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public partial class QuantityUi : global::ZenvaLix.Presentation.Web.Controls.ViewEnabledControl<global::ZenvaLix.Presentation.Views.Marketing.IEditCampaignItemView>, ITargetUi
    {
        public object New()
        {
            // New targets start with a minimum of 1 on the whole order. They are saved at once, so
            // they exist before any edit.
            var result = new QuantityTarget { EnabledForApply = EnabledForApply, EnabledForDisplay = EnabledForDisplay, CampaignItem = View.CampaignItem, MinQuantity = 1, TargetOrderLine = false };
            result.Save();
            DataSource = result;
            return result;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // DataSource must already hold a QuantityTarget; otherwise the next line throws on
            // null.
            var quantityTarget = DataSource as QuantityTarget;

            MinQuantityText.Text = quantityTarget.MinQuantity.ToString();

            BindOrderOrOrderLineTargetDropDownList();
            ReadOnlyMessage.Text = TextSanitizer.SanitizeOutput(TargetToString(quantityTarget));
            // The drop-down values are "0" and "1", from Convert.ToInt32 of false and true, so a
            // bool maps directly to one of them.
            TargetOrderLineOrOrderDropDownList.SelectedValue = Convert.ToInt32(quantityTarget.TargetOrderLine).ToString();
            QuantityValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
            RequiredValidator.ErrorMessage = string.Format("{0}", GetLocalResourceObject("PleaseEnterOnlyNumbers.Text"));
            DeleteButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
        }

        /// <summary>
        /// Builds "label quantity label scope " with a space after each part, for example "Min 3 on
        /// order line " if the resources read that way.
        /// </summary>
        private string TargetToString(QuantityTarget quantityTarget)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("{0} ", GetLocalResourceObject("MinQuantity.Text") as string);
            sb.AppendFormat("{0} ", quantityTarget.MinQuantity);
            sb.AppendFormat("{0} ", GetLocalResourceObject("OnLabel.Text") as string);
            sb.AppendFormat("{0} ", quantityTarget.TargetOrderLine ? GetLocalResourceObject("OrderLineLabel") as string : GetLocalResourceObject("OrderLabel") as string);
            return sb.ToString();
        }

        protected void DeleteButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            var target = DataSource as QuantityTarget;
            if (target != null)
            {
                target.Delete();
            }
            // Reloads the same URL and ends the response, so nothing after this runs and the page
            // is rebuilt without the deleted target.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        protected void SaveButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            var target = DataSource as QuantityTarget;
            // Int32.Parse throws on non-numeric text; the range and required validators are the
            // only guard before this line.
            target.MinQuantity = Int32.Parse(MinQuantityText.Text);
            // "1" means order lines and "0" means the whole order.
            target.TargetOrderLine = Convert.ToInt32(TargetOrderLineOrOrderDropDownList.SelectedValue) > 0;
            target.Save();
            ReadOnlyMessage.Text = TextSanitizer.SanitizeOutput(TargetToString(target));
            ToggleEditor();
        }

        protected void EditButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ToggleEditor();
        }
        /// <summary>
        /// Flips each of the four controls. The edit and read controls must start in opposite
        /// states, or both modes would show together.
        /// </summary>
        private void ToggleEditor()
        {
            NonEditModePlaceHolder.Visible = !NonEditModePlaceHolder.Visible;
            EditButton.Visible = !EditButton.Visible;
            EditModePlaceHolder.Visible = !EditModePlaceHolder.Visible;
            SaveButton.Visible = !SaveButton.Visible;
        }

        private void BindOrderOrOrderLineTargetDropDownList()
        {
            // Clearing first stops the list from growing on each load, since this runs on
            // postbacks as well.
            TargetOrderLineOrOrderDropDownList.Items.Clear();
            TargetOrderLineOrOrderDropDownList.Items.Add(new ListItem(GetLocalResourceObject("OrderLabel") as string, Convert.ToInt32(false).ToString()));
            TargetOrderLineOrOrderDropDownList.Items.Add(new ListItem(GetLocalResourceObject("OrderLineLabel") as string, Convert.ToInt32(true).ToString()));
        }

        public object DataSource
        {
            get;
            set;
        }

        public bool EnabledForDisplay { get; set; }
        public bool EnabledForApply { get; set; }
    }
}
