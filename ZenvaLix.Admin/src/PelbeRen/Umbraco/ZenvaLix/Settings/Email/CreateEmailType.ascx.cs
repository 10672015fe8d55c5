/*
 * Creates a new email type from a single name field and then sends the user on to that type's edit
 * page. The server validator on the name rejects a name already used by an existing email type.
 * That check runs during page validation, so the create handler only saves once the result is
 * known.
 */
#region

using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco.UI;

#endregion

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
  using System;

  public class CreateEmailType : UmbracoCreateEntityUserControl
  {
    protected System.Web.UI.WebControls.TextBox NameTextBox;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected System.Web.UI.WebControls.Button CreateButton;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void CreateButton_Clicked(object sender, EventArgs e)
    {
      // Page.IsValid includes the result of NameValidator_ServerValidate, so a duplicate name
      // stops here before anything is saved.
      if (!Page.IsValid) return;

      EmailType emailType = new EmailType();
      emailType.Name = NameTextBox.Text;

      // The type is saved before the redirect because the edit page URL needs its EmailTypeId.
      emailType.Save();

      RedirectToCreatePage(emailType);
    }

    bool ValidateName()
    {
      // Uses string.Equals, so the match is exact and case-sensitive: "Order" and "order" count as
      // different names.
      if (EmailType.Exists(e => e.Name.Equals(NameTextBox.Text)))
        return false;
      return true;
    }

    void RedirectToCreatePage(EmailType emailType)
    {
      BuildAndRegisterCreatedScript("/umbraco/zenvalix/settings/email/editemailtype.aspx?id=" + emailType.EmailTypeId);
    }

    protected void NameValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
    {
      args.IsValid = ValidateName();
    }
  }
}
