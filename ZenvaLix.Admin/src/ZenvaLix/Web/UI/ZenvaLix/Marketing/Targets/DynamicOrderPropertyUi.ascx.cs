/*
 * Edits a campaign target that compares a named dynamic order or order-line property against a
 * value. The edit fields and a read-only summary are filled from the DataSource target on every
 * load. Save and Delete persist through the target entity and then redirect to the same URL. The
 * page rebuilds from stored data after that redirect. The markup can also pull existing property
 * keys as a JavaScript list to offer as suggestions. The Edit button only flips visibility between
 * the read-only and edit panels, with no server round trip to storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Marketing;
using ZenvaLix.Presentation.Views.Marketing;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    public class DynamicOrderPropertyUi : ViewEnabledControl<IEditCampaignItemView>, ITargetUi, IConfigurable
    {
        protected PlaceHolder NonEditModePlaceHolder;
        protected Literal ReadOnlyMessage;
        protected PlaceHolder EditModePlaceHolder;
        protected TextBox KeyTextBox;
        protected DropDownList TargetOrderLineOrOrderDropDownList;
        protected DropDownList CompareModeDropDownList;
        protected TextBox TargetValueTextBox;
        protected ImageButton EditButton;
        protected ImageButton SaveButton;
        protected ImageButton DeleteButton;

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

        /// <summary>
        /// Runs on every request, including postbacks. The order/order-line list is rebuilt before
        /// its SelectedValue is set, because that value must match an item already in the list.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            BindOrderOrOrderLineTargetDropDownList();

            // DataSource is expected to hold a DynamicOrderPropertyTarget; AsTarget returns null
            // for any other object.
            var target = AsTarget(DataSource);

            KeyTextBox.Text = this.TextSanitizer.SanitizeOutput(target.Key);
            TargetValueTextBox.Text = this.TextSanitizer.SanitizeOutput(target.Value);
            // Convert.ToInt32 on a bool yields 1 or 0, matching the item values created in
            // BindOrderOrOrderLineTargetDropDownList.
            TargetOrderLineOrOrderDropDownList.SelectedValue = Convert.ToInt32(target.TargetOrderLine).ToString();
            CompareModeDropDownList.SelectedValue = Convert.ToInt32(target.CompareMode).ToString();
            ReadOnlyMessage.Text = this.TextSanitizer.SanitizeOutput(TargetToString(target));

            // The localized prompt is placed inside a single-quoted JavaScript string, so clicking
            // Cancel in the browser stops the delete postback.
            DeleteButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget"));
        }

        /// <summary>
        /// Builds a one-line summary from key, localized "on" label, order or order-line label,
        /// operator symbol and value. For example, key "color", order line, Equals, value "red"
        /// gives "color" &lt;on&gt; &lt;order line&gt; = "red". A blank key or value is shown as
        /// "-".
        /// </summary>
        private string TargetToString(DynamicOrderPropertyTarget target)
        {
            var stringbuilder = new StringBuilder();
            stringbuilder.AppendFormat("\"{0}\" ", string.IsNullOrWhiteSpace(target.Key) ? "-" : target.Key);
            stringbuilder.AppendFormat("{0} ", GetLocalResourceObject("OnLabel.Text") as string);
            stringbuilder.AppendFormat("{0} ", target.TargetOrderLine ? GetLocalResourceObject("OrderLineLabel") as string : GetLocalResourceObject("OrderLabel") as string);
            stringbuilder.AppendFormat("{0} ", GetLocalizedEnumDisplayName((CompareMode)target.CompareMode));
            stringbuilder.AppendFormat("\"{0}\"", string.IsNullOrWhiteSpace(target.Value) ? "-" : target.Value);
            return stringbuilder.ToString();
        }

        /// <summary>
        /// Clears the list first so repeated loads don't add duplicate items. "0" means the target
        /// is the order and "1" means the order line.
        /// </summary>
        void BindOrderOrOrderLineTargetDropDownList()
        {
            TargetOrderLineOrOrderDropDownList.Items.Clear();

            TargetOrderLineOrOrderDropDownList.Items.Add(new ListItem(GetLocalResourceObject("OrderLabel") as string, Convert.ToInt32(false).ToString()));
            TargetOrderLineOrOrderDropDownList.Items.Add(new ListItem(GetLocalResourceObject("OrderLineLabel") as string, Convert.ToInt32(true).ToString()));
        }

        /// <summary>
        /// Reads the selected compare mode from the drop-down's numeric value.
        /// </summary>
        protected CompareMode CompareMode
        {
            get { return (CompareMode)Convert.ToInt32(CompareModeDropDownList.SelectedValue); }
        }

        /// <summary>
        /// Maps each operator display name to its enum number, for binding the compare-mode list.
        /// Dictionary.Add throws if two modes produce the same display name.
        /// </summary>
        protected IDictionary<string, int> GetCompareModes()
        {
            var modes = new Dictionary<string, int>();
            var compareModes = Enum.GetValues(typeof(CompareMode));
            foreach (var compareMode in compareModes)
            {
                var localizedDisplayName = GetLocalizedEnumDisplayName((CompareMode)compareMode);
                modes.Add(localizedDisplayName, Convert.ToInt32(compareMode));
            }

            return modes;
        }

        /// <summary>
        /// Turns the comparison operators into symbols such as "=" and "&gt;=".
        /// </summary>
        protected string GetLocalizedEnumDisplayName(CompareMode compareMode)
        {
            switch (compareMode)
            {
                case CompareMode.Equals:
                    return "=";
                case CompareMode.GreaterThan:
                    return ">";
                case CompareMode.LessThan:
                    return "<";
                case CompareMode.GreaterThanOrEqualTo:
                    return ">=";
                case CompareMode.LessThanOrEqualTo:
                    return "<=";
                default:
                    return CompareMode.ToString();
            }
        }

        public object DataSource { get; set; }
        /// <summary>
        /// Creates an Equals target with empty key and value for the current campaign item and
        /// saves it at once. It then reloads the page so the new target is rendered from storage.
        /// </summary>
        public object New()
        {
            // Carries the display/apply flags set on this control onto the new target.
            var target = new DynamicOrderPropertyTarget { CampaignItem = this.View.CampaignItem, CompareMode = (int)CompareMode.Equals, Value = "", Key = "", EnabledForApply = EnabledForApply, EnabledForDisplay = EnabledForDisplay };
            target.Save();

            this.DataSource = target;

            this.Page.Response.Redirect(this.Page.Request.Url.ToString());
            return target;
        }

        public DynamicOrderPropertyTarget AsTarget(object obj)
        {
            return obj as DynamicOrderPropertyTarget;
        }

        /// <summary>
        /// Copies the sanitized key and value, the compare mode and the order/order-line choice
        /// onto the stored target, saves it, then redirects.
        /// </summary>
        protected void SaveButton_Click(object sender, ImageClickEventArgs e)
        {
            var target = DataSource as DynamicOrderPropertyTarget;

            target.Key = this.TextSanitizer.SanitizeInput(KeyTextBox.Text);
            target.Value = this.TextSanitizer.SanitizeInput(TargetValueTextBox.Text);
            target.CompareMode = (int)CompareMode;
            // Selected value "1" gives true (order line) and "0" gives false (order).
            target.TargetOrderLine = Convert.ToInt32(TargetOrderLineOrOrderDropDownList.SelectedValue) > 0;

            target.Save();

            ReadOnlyMessage.Text = this.TextSanitizer.SanitizeOutput(TargetToString(target));
            this.Page.Response.Redirect(this.Page.Request.Url.ToString());
        }

        /// <summary>
        /// Casts to the base Target type, since deleting needs nothing specific to this target.
        /// With no target it returns without deleting or redirecting.
        /// </summary>
        protected void DeleteButton_Click(object sender, ImageClickEventArgs e)
        {
            var target = DataSource as Target;

            if (target == null)
                return;

            target.Delete();

            this.Page.Response.Redirect(this.Page.Request.Url.ToString());
        }

        /// <summary>
        /// Collects distinct keys of properties with no order line, meaning order-level properties.
        /// Keys starting with "_" are excluded from the suggestion list.
        /// </summary>
        protected string GetDistinctDynamicOrderPropertyKeys()
        {
            var query = OrderProperty.All();
            var list = from x in query where x.OrderLine == null select x.Key;
            var keys = list.Distinct().ToList();

            return ConvertKeysToJsArray(keys.Where(x => !x.StartsWith("_")).ToList());
        }

        /// <summary>
        /// Same as the order-level version, but keeps only properties attached to an order line.
        /// </summary>
        protected string GetDistinctDynamicOrderLinePropertyKeys()
        {
            var query = OrderProperty.All();
            var list = from x in query where x.OrderLine != null select x.Key;
            var keys = list.Distinct().ToList();

            return ConvertKeysToJsArray(keys.Where(x => !x.StartsWith("_")).ToList());
        }

        /// <summary>
        /// Emits each sanitized key quoted and followed by a comma. For example, keys a and b give
        /// "a","b", with the trailing comma. The result is meant to sit inside array brackets in
        /// the markup, and no keys gives an empty string.
        /// </summary>
        protected string ConvertKeysToJsArray(IEnumerable<string> keys)
        {
            var collection = new StringBuilder();

            foreach (var key in keys)
            {
                collection.AppendFormat("\"{0}\",", this.TextSanitizer.SanitizeOutput(key));
            }
            return collection.ToString();
        }

        /// <summary>
        /// Same output as the other overload, but takes grouped properties and uses each group's
        /// key.
        /// </summary>
        protected string ConvertKeysToJsArray(IList<IGrouping<string, OrderProperty>> query)
        {
            var collection = new StringBuilder();
            
            foreach (IGrouping<string, OrderProperty> key in query)
            {
                collection.AppendFormat("\"{0}\",", this.TextSanitizer.SanitizeOutput(key.Key));
            }
            return collection.ToString();
        }

        protected void EditButton_Click(object sender, ImageClickEventArgs e)
        {
            ToggleEditor();
        }

        /// <summary>
        /// Flips four controls together. The read-only and edit sets must start in opposite states
        /// for each click to swap between them.
        /// </summary>
        void ToggleEditor()
        {
            NonEditModePlaceHolder.Visible = !NonEditModePlaceHolder.Visible;
            EditButton.Visible = !EditButton.Visible;
            EditModePlaceHolder.Visible = !EditModePlaceHolder.Visible;
            SaveButton.Visible = !SaveButton.Visible;
        }
    }
}
