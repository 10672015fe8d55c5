/*
 * Edits an IProperty through a factory-built child control, driven by the page lifecycle rather
 * than data binding. OnInit resolves the factory and gives it the page, and OnLoad asks it for a
 * control for Property and adds it. Property must therefore be set before load. GetValue and Text
 * read the first child back through the same factory.
 */
namespace ZenvaLix.Web.UI.Controls
{
	using System;
	using System.Web.UI;
	using global::ZenvaLix.Presentation.Web.Controls;
	using global::ZenvaLix.Infrastructure;
	using global::ZenvaLix.EntitiesV2.Definitions;
	
	[ValidationProperty("Text")]
	public class PropertyEditor : UserControl
	{
		protected IPropertyControlFactory ControlFactory
        {
            get;
            set;
        }

		public IProperty Property
        {
            get;
            set;
        }

        public object GetValue()
        {
            // Reading before OnLoad has added the control throws here rather than returning null.
            if (this.Controls.Count == 0) throw new InvalidOperationException("This instance of \"PropertyEditor\" does not contain any controls.");
            return ControlFactory.GetValue(this.Controls[0]);
        }

		public string Text
		{
			get 
            { 
                // A null value from the control becomes an empty string.
                var value = GetValue() ?? "";
                return value.ToString();
            }
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Control control = ControlFactory.GetControl(Property);
            this.Controls.Add(control);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
            ControlFactory.Page = this.Page;
        }
	}
}
