using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class CreateEmailProfile
    {
        protected TextBox NameTextBox;

        protected Button CreateButton;
    }
}
