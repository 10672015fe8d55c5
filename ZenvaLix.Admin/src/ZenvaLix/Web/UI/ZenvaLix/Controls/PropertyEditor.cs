using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Web.UI.ZenvaLix.Controls
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// override panel which make it possible to edit a given property
	/// </summary>
	[ValidationProperty("Text")]
	public class PropertyEditor : Panel
	{
		protected IPropertyControlFactory ControlFactory { get; set; }

		/// <summary>
		/// Gets or sets the property.
		/// </summary>
		/// <value>The property.</value>
		public IProperty Property { get; set; }

		/// <summary>
		/// Only the first child control holds the value, so OnInit must have added the property
		/// control.
		/// </summary>
		public object GetValue()
		{
			if (this.Controls.Count == 0)
			{
				throw new InvalidOperationException("This instance of \"PropertyEditor\" does not contain any controls.");
			}

			return this.ControlFactory.GetValue(this.Controls[0]);
		}

		public string Text
		{
			// A null value becomes an empty string, so ValidationProperty validators never see
			// null.
			get { return (this.GetValue()?? "").ToString(); }
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			
			// Add a CSS class to the control.
			this.Attributes.Add("class", "propertyItemContent");

			this.ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
			// The factory needs the page before GetControl builds the child.
			this.ControlFactory.Page = this.Page;
			Control propertyControl = this.ControlFactory.GetControl(this.Property);

			// Child and panel sharing an ID would clash, so the child gets "_1" added: "Price"
			// becomes "Price_1".
			if (this.ID == propertyControl.ID)
			{
				propertyControl.ID = propertyControl.ID + "_1";
			}
			this.Controls.Add(propertyControl);

		}

	}
}
