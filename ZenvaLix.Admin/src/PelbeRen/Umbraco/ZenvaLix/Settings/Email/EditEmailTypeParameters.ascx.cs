/*
 * Shows an email type's parameters as a checkbox list. On the first, non-postback load it ticks
 * the items that match the email type's stored parameters. It also subscribes to the view's Saved
 * event on every load.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Entities;
using ZenvaLix.Presentation;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
    public class EditEmailTypeParameters : ViewEnabledControl<IEditEmailTypeView>
    {
        protected CheckBoxList ParametersCheckBoxList;

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saved += View_Saved;

            // Only on the first load, so on a postback the user's ticks are kept.
            if (!Page.IsPostBack)
            {
                SetSelectedParameters();
            }
        }

        private void SetSelectedParameters()
        {
            var emailTypeParameters = View.EmailType.EmailTypeParameters;
            // Each parameter id is turned into a string so it can be compared with the list items'
            // values.
            ParametersCheckBoxList.SetSelectedValues(emailTypeParameters, e => e.EmailParameterId.ToString());
        }



        private void View_Saved(object sender, EntityCommandEventArgs<EmailType> e)
        {
          
        }
    }
}
