/*
 * Edits one product property through a child control built by a resolved IPropertyControlFactory.
 * Data binding adds the factory's control as a child, and every later read asks the factory for
 * the value of the first child. GetValue and GetMultilingualValue write that value back onto the
 * property as a string, and each accepts only its own property type. Text exposes the same value
 * for validators.
 */
namespace ZenvaLix.Web.UI.Controls
{
	using System;
	using System.Web.UI;
	using global::ZenvaLix.Presentation.Web.Controls;
	using global::ZenvaLix.Infrastructure;
	using global::ZenvaLix.EntitiesV2;
	using global::ZenvaLix.EntitiesV2.Definitions;

	[ValidationProperty("Text")]
	public class ProductPropertyEditor : UserControl
	{

		public IProperty ProductProperty
		{ get; set; }

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		protected override void OnDataBinding(EventArgs e)
		{
			base.OnDataBinding(e);
			// The editing control exists only after data binding, so DataBind must run before any
			// value is read.
			InitializeControl();
		}

		private void InitializeControl()
		{
			var control = CreateControl();
			this.Controls.Add(control);
		}

		private Control CreateControl()
		{
			if (ProductProperty == null)
			{
				throw new InvalidOperationException("Cannot create control, ProductProperty not set.");
			}
			var factory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
            factory.Page = this.Page;
			
            return factory.GetControl(ProductProperty);
		}

		internal ProductProperty GetValue()
		{
		    // A property that is not a ProductProperty is rejected with an exception before the
		    // control is read.
		    var property = (ProductProperty as ProductProperty);
		    if (property == null) throw new InvalidOperationException("Product property is multilingual. Use GetMultilingualValue instead.");
			var value = GetControlValue();
			property.Value = Convert.ToString(value);
			return property;
		}

		internal ProductDescriptionProperty GetMultilingualValue()
		{
			var property = (ProductProperty as ProductDescriptionProperty);
			if (property == null) throw new InvalidOperationException("Product property is not multilingual. Use GetValue instead.");
			var value = GetControlValue();
			property.Value = Convert.ToString(value);
			return property;
		}

		private object GetControlValue()
		{
            // If the control has not been data bound yet, null is returned, and callers turn that
            // into an empty string through Convert.ToString.
            if (this.Controls.Count == 0) return null;
			var factory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
            // Only the first child is read, which is the control added by the first data binding.
            return factory.GetValue(this.Controls[0]);
		}

		public string Text
		{
			get
			{
				return Convert.ToString(GetControlValue());
			}
		}
	}
}
