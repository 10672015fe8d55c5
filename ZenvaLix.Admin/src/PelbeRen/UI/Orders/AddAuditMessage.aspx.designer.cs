namespace PelbeRen.UI.Orders
{
    public partial class AddAuditMessage
    {
        protected global::System.Web.UI.WebControls.Localize Localize4;

        protected global::System.Web.UI.WebControls.PlaceHolder ChangeStatusPlaceHolder;

        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.Localize Localize3;

        protected global::System.Web.UI.WebControls.TextBox txtMessage;

        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
