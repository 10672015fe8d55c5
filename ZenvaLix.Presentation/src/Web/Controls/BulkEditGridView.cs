using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls
{
	/// <summary>
	/// Grid whose data rows all stand in edit mode, so every row is edited at once: BulkUpdate raises RowUpdating for
	/// each row, and GetNewValue reads the value posted in a row's control.
	/// </summary>
	public class BulkEditGridView : GridView
	{
		protected override GridViewRow CreateRow(int rowIndex, int dataSourceIndex, DataControlRowType rowType, DataControlRowState rowState)
		{
			return base.CreateRow(rowIndex, dataSourceIndex, rowType,
				rowType == DataControlRowType.DataRow ? rowState | DataControlRowState.Edit : rowState);
		}

		public void BulkUpdate()
		{
			foreach (GridViewRow row in Rows)
			{
				OnRowUpdating(new GridViewUpdateEventArgs(row.RowIndex));
			}
		}

		/// <summary>
		/// The value of the control with the given id in the row (a text box's text, a hidden field's value, a check box's
		/// state, a list's selected value); default(T) where the row has no such control or it holds no value.
		/// </summary>
		public T GetNewValue<T>(int rowIndex, string controlId)
		{
			Control control = Rows[rowIndex].FindControl(controlId);
			object value = null;
			if (control is CheckBox) value = ((CheckBox)control).Checked;
			else if (control is ITextControl) value = ((ITextControl)control).Text;
			else if (control is HiddenField) value = ((HiddenField)control).Value;
			else if (control is ListControl) value = ((ListControl)control).SelectedValue;

			if (value == null || (value is string && ((string)value).Length == 0 && typeof(T) != typeof(string)))
				return default(T);

			return (T)Convert.ChangeType(value, typeof(T));
		}
	}
}
