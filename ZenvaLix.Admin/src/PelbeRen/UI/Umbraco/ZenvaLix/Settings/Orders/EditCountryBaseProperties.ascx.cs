/*
 * Lets a user edit a country's name and culture code as part of a larger edit view. When the view
 * raises Saving, the text box values are copied onto the entity. Server validators check that the
 * culture code builds a RegionInfo and that no other country uses the name.
 */
using System;
using System.Globalization;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.QueryString;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Settings.Orders
{
    public class EditCountryBaseProperties : ViewEnabledControl<IEditCountryView>
    {
        protected TextBox NameTextBox;
        protected TextBox CultureCodeTextBox;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached on every load because event subscriptions do not survive
            // postbacks.
            View.Saving += View_Saving;
        }


      protected void View_Saving(object sender, EntityCommandEventArgs<Country> e)
      {
        // If a validator failed, this is skipped and the entity keeps its current name and
        // culture.
        if (Page.IsValid)
        {
          e.Entity.Name = NameTextBox.Text;
          e.Entity.Culture = CultureCodeTextBox.Text;
        }
      }

      protected string GetLocalCountryName()
      {
        // The guard stops the RegionInfo constructor from throwing on bad input; for example de-DE
        // yields the native name Deutschland.
        if (!ValidateCulture(CultureCodeTextBox.Text)) return string.Empty;
        var regionInfo = new RegionInfo(CultureCodeTextBox.Text);
        return regionInfo.NativeName;
      }

      protected void CultureCode_ServerValidate(object source, ServerValidateEventArgs args)
      {
        args.IsValid = ValidateCulture(args.Value);
      }

      private static bool ValidateCulture(string culture)
      {
        try
        {
          new RegionInfo(culture);
          return true;
        }
        catch (ArgumentException)
        {
          return false;
        }
      }

      protected void NameTextBox_ServerValidate(object source, ServerValidateEventArgs args)
      {
        // The country whose id equals Common.Id is excluded, so saving a country under its own
        // name still passes.
        args.IsValid = !Country.Exists(
          c => c.Name.Equals(NameTextBox.Text) && c.CountryId != Common.Id);
      }
  }
}
