namespace ZenvaLix.Web.UI.ZenvaLix.Controls
{
    public partial class AuditInformation
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::System.Web.UI.WebControls.Localize Localize4;

        protected global::System.Web.UI.WebControls.Label CreateDateLabel;

        protected global::System.Web.UI.WebControls.Localize Localize5;

        protected global::System.Web.UI.WebControls.Label LastModifiedLabel;

        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Localize Localize3;

        protected global::System.Web.UI.WebControls.Label Label2;
    }
}
