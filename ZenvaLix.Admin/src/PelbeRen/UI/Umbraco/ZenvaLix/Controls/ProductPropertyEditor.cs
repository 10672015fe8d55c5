/*
 * Builds one editing control for a product property through a DataTypeControlFactory when the page
 * loads, and later reads its value back through a new factory instance. GetValue and
 * GetMultilingualValue each accept only one concrete property type and write the value as a string
 * onto that same property object. Text exposes the value to ASP.NET validators.
 */
namespace PelbeRen.UI.Umbraco.ZenvaLix.Controls
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.Infrastructure.Globalization;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Presentation.Web.Controls;
    using global::ZenvaLix.EntitiesV2;
    using System.Web;

    /// <summary>
    /// Validators read Text, which converts the child control's current value to a string.
    /// </summary>
    [ValidationProperty("Text")]
    public class ProductPropertyEditor : System.Web.UI.UserControl
    {
        public global::ZenvaLix.EntitiesV2.IProductProperty ProductProperty { get; set; }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // ProductProperty must be set before this event, or CreateControl throws.
            InitializeControl();
        }

        private void InitializeControl()
        {
            Control control = CreateControl();
            Controls.Add(control);
        }

        private Control CreateControl()
        {
            if (ProductProperty == null)
                throw new InvalidOperationException("Cannot create control, ProductProperty not set.");

            DataTypeControlFactory controlFactory = new DataTypeControlFactory(Page);
            return controlFactory.CreateControl(ProductProperty);
        }

        /// <summary>
        /// Returns a ProductProperty updated with the value of the UI component.
        /// </summary>
        /// <returns>A ProductProperty instance.</returns>
        internal ProductProperty GetValue() 
        {
            // A ProductDescriptionProperty fails this cast and yields null, which leads to the
            // exception below.
            ProductProperty result = ProductProperty as ProductProperty;
            if (result == null)
            {
                throw new InvalidOperationException("Product property is multilingual. Use GetMultilingualValue instead.");
            }

            object controlValue = GetControlValue();
            // Convert.ToString turns a null control value into an empty string. The result is the
            // ProductProperty instance itself, so the caller's object is changed.
            result.Value = Convert.ToString(controlValue);
            return result;
        }

        /// <summary>
        /// Returns a ProductDescriptionProperty updated with the value of the UI component.
        /// </summary>
        /// <returns>A ProductDescriptionProperty instance.</returns>
        internal ProductDescriptionProperty GetMultilingualValue()
        {
            ProductDescriptionProperty result = ProductProperty as ProductDescriptionProperty;
            if (result == null)
            {
                throw new InvalidOperationException("Product property is not multilingual. Use GetValue instead.");
            }

            object controlValue = GetControlValue();
            result.Value = Convert.ToString(controlValue);
            return result;
        }

        private object GetControlValue()
        {
            // Before Page_Load has added the control there are no children, so the value is null
            // and Text gives an empty string.
            if (Controls.Count == 0)
            {
                return null;
            }
            DataTypeControlFactory controlFactory = new DataTypeControlFactory(Page);
            // Only the first child is read, and InitializeControl adds exactly one.
            return controlFactory.GetValueFromControl(Controls[0]);
        }

        /// <summary>
        /// String representation of the current value the editor.
        /// </summary>
        public string Text
        {
            get 
            {
                return Convert.ToString(GetControlValue()); 
            }
        }
    }
}
