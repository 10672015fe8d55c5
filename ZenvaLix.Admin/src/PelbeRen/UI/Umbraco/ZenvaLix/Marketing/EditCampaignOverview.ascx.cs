using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Licensing;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing
{
	public class EditCampaignOverview : global::ZenvaLix.Presentation.Web.ViewEnabledControl<IEditCampaignView>
	{
		protected System.Web.UI.WebControls.TextBox NameTextBox;
		protected System.Web.UI.WebControls.TextBox StartsOnTextBox;
		protected System.Web.UI.WebControls.TextBox EndsOnTextBox;
		protected System.Web.UI.WebControls.CheckBox EnabledCheckBox;

		protected void Page_Load(object sender, EventArgs e)
		{
            View.Saving += View_Saving;
		}

        /// <summary>
        /// Dates are read in the current culture; an empty or unreadable start date saves as now, and
        /// such an end date as a month after the start, as the ZenvaLix.Web.UI.Marketing screen does.
        /// </summary>
        private void View_Saving(object sender, global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.Campaign> e)
        {
            e.Entity.Name = NameTextBox.Text;
            e.Entity.StartsOn = DateTime.TryParse(StartsOnTextBox.Text, out var startsOn) ? startsOn : DateTime.Now;
            e.Entity.EndsOn = DateTime.TryParse(EndsOnTextBox.Text, out var endsOn) ? endsOn : e.Entity.StartsOn.AddMonths(1);
            e.Entity.Enabled = EnabledCheckBox.Checked;
        }

        public string FormatDate(DateTime dateTime)
        {
            // Slashes in a custom format are the culture's date separator, so 2024-03-05 shows as
            // "2024/03/05" only where that separator is "/".
            return string.Format("{0:yyyy/MM/dd}", dateTime);
        }
	}
}
