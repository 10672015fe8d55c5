using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls
{
    public static class DropDownListExtensions
    {
        /// <summary>
        /// Selects the item with the value; a value that no item has leaves nothing selected.
        /// </summary>
        public static void SetSelectedValue(this DropDownList dropDownList, string value)
        {
            dropDownList.ClearSelection();
            var item = dropDownList.Items.FindByValue(value);
            if (item != null) item.Selected = true;
        }
    }
}
