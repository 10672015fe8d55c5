using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class CreateEmailType
    {
        protected TextBox NameTextBox;

        protected RequiredFieldValidator RequiredFieldValidator1;

        protected Button CreateButton;
    }
}
