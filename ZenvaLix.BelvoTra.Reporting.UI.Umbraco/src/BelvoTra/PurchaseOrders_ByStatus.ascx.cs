/*
 * Code-behind for a user control that does nothing on load and exposes only a fixed display name
 * through INamed.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.BelvoTra.Reporting.WebControls;
using ZenvaLix.EntitiesV2;
using System.Web.Script.Serialization;
using ZenvaLix.Infrastructure;
using ZenvaLix.BelvoTra.Reporting.Helpers;

namespace ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra
{
    public partial class PurchaseOrders_ByStatus : ZenvaLixUserControl, INamed

    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        public string Name
        {
            get
            { return "By Order Status"; }
            // Assignments are discarded, so Name always reads "By Order Status".
            set { }
        }


    }
}
