namespace ZenvaLix.Web.UI.Marketing
{
    public partial class EditCampaignOverview
    {
        protected global::ZenvaLix.Web.UI.Controls.ValidationSummaryDisplay ValidationSummary1;

        protected global::ZenvaLix.Presentation.UI.DateTimePicker StartsOnDatePicker;

        protected global::ZenvaLix.Presentation.UI.DateTimePicker EndsOnDatePicker;

        protected global::System.Web.UI.WebControls.DropDownList ProductCatalogGroupsDropDownList;

        protected global::System.Web.UI.WebControls.CheckBox EnabledCheckBox;

        protected global::System.Web.UI.WebControls.CustomValidator LicenseValidator;
    }
}
