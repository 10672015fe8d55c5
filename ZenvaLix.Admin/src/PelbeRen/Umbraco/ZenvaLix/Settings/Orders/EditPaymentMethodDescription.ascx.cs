/*
 * Edits one culture's display name and description for a payment method. The host sets
 * CultureCode. When the payment method view raises Saved and the page is valid, it copies the text
 * boxes into that culture's description, links the description to the saved payment method and
 * saves it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Umbraco.UI;
using PelbeRen.UI.Umbraco.ZenvaLix.Controls;
using ZenvaLix.Infrastructure;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views.Catalog;
using System.Linq.Expressions;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    public class EditPaymentMethodDescription : ViewEnabledControl<IEditPaymentMethodView>, IMultiLingual
    {
        protected System.Web.UI.WebControls.TextBox DisplayNameTextBox;
        protected System.Web.UI.WebControls.TextBox DescriptionTextBox;

        protected PaymentMethodDescription Description 
        {
            get
            {
                // The description is loaded on first access and cached for the rest of this
                // control's life. CultureCode must be set before then, because a later change is
                // not reflected.
                if (_description == null)
                    _description = View.PaymentMethod.GetDescription(CultureCode);
                return _description;
            }
        }
        private PaymentMethodDescription _description;
        
        public string CultureCode { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saved += View_Saved;
        }

        void View_Saved(object sender, EntityCommandEventArgs<PaymentMethod> e)
        {
            // This check uses the whole page's validity, not View.IsValid.
            if (Page.IsValid)
            {
                // The description is linked to the entity from the Saved event before it is saved.
                Description.PaymentMethod = e.Entity;
                Description.DisplayName = DisplayNameTextBox.Text;
                Description.Description = DescriptionTextBox.Text;

                Description.Save();
            }
        }
    }
}
