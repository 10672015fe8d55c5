namespace ZenvaLix.Web.UI.ZenvaLix.Controls
{
    public partial class Sorter
    {
        protected global::System.Web.UI.WebControls.Repeater SortingRepeater;

        protected global::System.Web.UI.WebControls.TextBox NewSortOrder;

        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
