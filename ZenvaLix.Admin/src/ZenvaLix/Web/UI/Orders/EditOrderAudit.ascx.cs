/*
 * Shows an order's status audit entries as a section of the order edit page, reading the order
 * from the shared view. The repeater is bound only on first load, and the section offers one
 * command that opens a modal dialog for adding an audit message. Output text can be passed through
 * the inherited sanitizer, and the section is always shown.
 */
using System;
using System.Web.UI.WebControls;
using static ZenvaLix.Presentation.Resources;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security.Default;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Runtime;

namespace ZenvaLix.Web.UI.Orders
{
    public class EditOrderAudit : ViewEnabledControl<IEditOrderView>, ISection
    {
        protected Repeater Repeater1;

        protected IList<OrderStatusAudit> OrderAudits
        {
            get
            {
                // Copies the audits into a list so the repeater binds to a snapshot.
                return base.View.Order.OrderStatusAudits.ToList();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds only on first load; postbacks restore the repeater from view state.
            if (!IsPostBack)
            {
                Repeater1.DataBind();
            }
        }

        public IList<ICommand> GetCommands()
        {
            return new List<ICommand>
            { 
                new ClientImageCommand
                {
                    Icon = Images.Menu.AddText,
                    Text = "Add audit message",
                    ClientCommand = JavaScriptFactory.OpenModalFunction(string.Format("/orders/addauditmessage.aspx?id={0}", base.View.Order.OrderId), "Add audit message", 500, 300)
                }
            };
        }

        protected virtual string TextSanitizeOutput(string text)
        {
            return base.TextSanitizer.SanitizeOutput(text);
        }

        public bool Show
        {
            get
            {
                // The value is fixed, so the section appears for every order, whether or not it
                // can be edited.
                return true;
            }
        }
    }
}
