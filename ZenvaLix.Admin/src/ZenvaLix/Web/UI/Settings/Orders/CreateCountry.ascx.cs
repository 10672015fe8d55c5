using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class CreateCountry : CreateEntityUserControl
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// A soft-deleted country with the same name is revived instead of duplicated; the
        /// validator only rejects names of countries that are not deleted.
        /// </summary>
        protected void CreateButton_Clicked(object sender, System.EventArgs e)
        {
            if (!Page.IsValid)
                return;

            var country = Country.SingleOrDefault(c => c.Name == NameTextBox.Text);
            if (country == null)
            {
                country = new Country();
                country.Name = TextSanitizer.SanitizeInput(NameTextBox.Text);
                // Default culture is applied only to a new country, never to a revived one.
                country.Culture = "da-dk";
            }
            country.Deleted = false;
            country.Save();

            BuildAndRegisterCreatedScript("/settings/orders/editcountry.aspx?id=" + country.CountryId);
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = !Country.Exists(c => c.Name.Equals(NameTextBox.Text) && !c.Deleted);
        }
    }
}
