/*
 * Edits a DiscountSpecificOrderLineAward: its amount, whether that amount is a percentage, which
 * order line value it applies to, and which SKU it covers, chosen from the campaign item's enabled
 * product targets. LoadData fills the three drop-downs on the first request or on DataBind.
 * Page_Load then copies the award in DataSource into them and into a one-line read-only summary
 * built by AwardToString. SaveButton_Click writes the controls back only after the validators
 * pass, including the server check that keeps a percentage between -100 and 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing.Targets.TargetResolvers;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Marketing;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards
{
    public partial class DiscountSpecificOrderLineUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        private void LoadData()
        {
            BindAmountTypes();
            BindProductTargets();
            BindDiscountTargets();
        }
        /// <summary>
        /// Reloads the three lists whenever the host binds the control, not only on the first
        /// request.
        /// </summary>
        public override void DataBind()
        {
            LoadData();
            base.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // On a postback the list items come back from view state, so they are not bound again.
            if (!Page.IsPostBack)
            {
                LoadData();
            }

            var award = (DiscountSpecificOrderLineAward)DataSource;

            AmountTextBox.Text = TextSanitizer.SanitizeOutput(award.AmountOff.ToString());
            AmountTypeDropDownList.SetSelectedValue(award.AmountType.ToString());
            if(award.Sku != null)
            {
                // ClearSelection comes first because a DropDownList throws when more than one item
                // is marked selected.
                ProductTargetDropDownList.ClearSelection();
                var matchingItem = ProductTargetDropDownList.Items.FindByValue(award.Sku);
                if (matchingItem != null) matchingItem.Selected = true;
            }
            DiscountTargetDropDownList.SetSelectedValue(award.DiscountTarget.ToString()); 
            ReadOnlyMessageLiteral.Text = TextSanitizer.SanitizeOutput(AwardToString(award));
            DeleteButton.OnClientClick = string.Format("return confirm('{0}');", GetGlobalResourceObject("Admin", "AreYouSureDeleteAward.Text") as string);
        }

        private string AwardToString(DiscountSpecificOrderLineAward award)
        {
            // Placeholders are used out of order: amount, percentage name (only for percentages),
            // off label, target name, on label, then SKU. With 10, Percentage, OrderLineTotal and
            // ABC/RED, the output is 10 followed by the percentage name, the off label, the target
            // name, the on label and ABC-RED.
            return "{0}{1} {4} {3} {5} {2}".FormatWith(
                award.AmountOff,
                award.AmountType == ((int)AmountTypeCode.Percentage) ? GetLocalizedEnumDisplayName((AmountTypeCode)award.AmountType) : "",
                GetSku(award.Sku, award.VariantSku),
                GetLocalizedEnumDisplayName((DiscountTargetCode)award.DiscountTarget),
                GetLocalResourceObject("OffLabel.Text"),
                GetLocalResourceObject("OnLabel.Text")
                );

        }

        /// <summary>
        /// Both blank gives the localized Any text or an empty string. Otherwise it returns the SKU
        /// with -variant appended when a variant is present, so ABC and RED give ABC-RED and ABC
        /// alone gives ABC.
        /// </summary>
        private string GetSku(string sku, string variantSku)
        {
            if (string.IsNullOrWhiteSpace(sku) && string.IsNullOrWhiteSpace(variantSku))
                return (GetLocalResourceObject("Any") as string) ?? "";

            return "{0}{1}".FormatWith(sku,
                                                !string.IsNullOrEmpty(variantSku)
                                                    ? "-" + variantSku
                                                    : "");
        }

        private void BindDiscountTargets()
        {
            DiscountTargetDropDownList.DataSource = GetLocalizedEnumValues<DiscountTargetCode>();
            DiscountTargetDropDownList.DataBind();
        }

        private void BindAmountTypes()
        {
            AmountTypeDropDownList.DataSource = GetLocalizedEnumValues<AmountTypeCode>();
            AmountTypeDropDownList.DataBind();
        }

        /// <summary>
        /// Maps each enum member's display text to its int value; Add throws ArgumentException if
        /// two members localize to the same text.
        /// </summary>
        private IDictionary<string, int> GetLocalizedEnumValues<T>()
            where T : struct, IConvertible
        {
            var localizedEnumValues = new Dictionary<string, int>();
            foreach (T enumValue in Enum.GetValues(typeof(T)).Cast<T>())
            {
                string localizedDisplayText = GetLocalizedEnumDisplayName(enumValue);
                localizedEnumValues.Add(localizedDisplayText, Convert.ToInt32(enumValue));
            }

            return localizedEnumValues;
        }

        private string GetLocalizedEnumDisplayName<T>(T amountType)
            where T : struct, IConvertible
        {
            // Builds a key such as AmountTypeCode.Percentage and falls back to the member name
            // when no resource exists.
            var localKey = "{0}.{1}".FormatWith(typeof(T).Name, amountType.ToString());
            return GetLocalResourceObject(localKey) as string ?? amountType.ToString();
        }

        private void BindProductTargets()
        {
            // Only targets enabled for apply that are ProductTarget instances supply SKUs.
            var productTargets = ObjectFactory.Instance.Resolve<ITargetResolver>()
                                            .GetTargets(View.CampaignItem)
                                            .Where(x => x.EnabledForApply && x is ProductTarget)
                                            .Cast<ProductTarget>();

            var listItems = new Dictionary<string, string>();

            foreach (var productTarget in productTargets)
            {
                // Skus holds sets split by ';', each a SKU optionally followed by '|' and a
                // variant. ABC|RED;XYZ yields the item ABC-RED with value ABC$RED and the item XYZ
                // with value XYZ.
                var skuSets = productTarget.Skus.Split(';');
                foreach (var skuSet in skuSets)
                {
                    var skuSetArray = skuSet.Split('|');
                    // Skips a set whose display text is already a key, since Add would throw on a
                    // duplicate.
                    if (
                        listItems.All(
                            x =>
                            x.Key != GetSku(skuSetArray[0], skuSetArray.Length == 1 ? null : skuSetArray[1])))
                    {
                        listItems.Add(
                            GetSku(skuSetArray[0],
                                    skuSetArray.Length == 1 ? null : skuSetArray[1]),
                            skuSet.Replace('|', '$'));
                    }
                }
            }
            // Adds an Any entry with an empty value unless a SKU already shows that text.
            var any = (GetLocalResourceObject("Any") as string) ?? "Any";
            if (!listItems.Keys.Contains(any))
                listItems.Add(any, "");

            ProductTargetDropDownList.DataSource = listItems;
            ProductTargetDropDownList.DataBind();
        }

        public object DataSource { get; set; }
        public object New()
        {
            // Starts at 0 percent off the order line total with an empty name. It saves so the
            // award exists before the host receives it.
            var award = new DiscountSpecificOrderLineAward();
            award.CampaignItem = View.CampaignItem;
            award.AmountOff = 0;
            award.DiscountTarget = (int)DiscountTargetCode.OrderLineTotal;
            award.AmountType = (int)AmountTypeCode.Percentage;
            award.Name = "";
            award.Save();
            return award;
        }

        protected void EditButton_Click(object sender, ImageClickEventArgs e)
        {
            ToggleEditor();
        }

        protected void SaveButton_Click(object sender, ImageClickEventArgs e)
        {
            // Stops when any validator failed, including the percentage range check.
            if (!Page.IsValid)
                return;

            var award = (DiscountSpecificOrderLineAward)DataSource;

            award.AmountOff = EnteredAmount;
            award.AmountType = (int)SelectedAmountType;
            award.DiscountTarget = (int)SelectedDiscountTarget;
            // Splits the item value on '$'. ABC$RED gives SKU ABC and variant RED, while the Any
            // item's empty value gives a single empty string, so the SKU is empty and the variant
            // null.
            var sku = ProductTargetDropDownList.SelectedItem.Value.Split('$');
            award.Sku = sku.Length >= 1 ? sku[0] : null;
            award.VariantSku = sku.Length == 2 ? sku[1] : null;
            award.Save();
            ReadOnlyMessageLiteral.Text = TextSanitizer.SanitizeOutput(AwardToString(award));

            ToggleEditor();
            
        }

        private void ToggleEditor()
        {
            ReadOnlyPanel.Visible = !ReadOnlyPanel.Visible;
            EditorPanel.Visible = !EditorPanel.Visible;

            SaveButton.Visible = !SaveButton.Visible;
            EditButton.Visible = !EditButton.Visible;
        }

        protected DiscountTargetCode SelectedDiscountTarget
        {
            get { return (DiscountTargetCode)Convert.ToInt32(DiscountTargetDropDownList.SelectedItem.Value); }
        }

        protected void DeleteButton_Click(object sender, ImageClickEventArgs e)
        {
            ((DiscountSpecificOrderLineAward)DataSource).Delete();
            // Reloads the same URL so the deleted award is no longer shown.
            Page.Response.Redirect(Page.Request.Url.ToString());
        }

        protected void AmountOffBasedOnAmountTypeSelectedValidator_Validate(object source, ServerValidateEventArgs args)
        {
            // A percentage must lie in -100 to 100, so 150 fails as a percentage but passes as
            // another amount type.
            args.IsValid = ((SelectedAmountType != AmountTypeCode.Percentage) || ((EnteredAmount >= -100) && (EnteredAmount <= 100)));
        }

        private AmountTypeCode SelectedAmountType
        {
            get { return (AmountTypeCode)Convert.ToInt32(AmountTypeDropDownList.SelectedItem.Value); }
        }

        private decimal EnteredAmount
        {
            // Convert.ToDecimal uses the current culture and throws FormatException on non-numeric
            // text.
            get { return Convert.ToDecimal(AmountTextBox.Text); }
        }



    }
}
