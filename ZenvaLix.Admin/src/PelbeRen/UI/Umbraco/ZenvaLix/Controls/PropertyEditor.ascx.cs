/*
 * Hosts one editor control for a property: data binding asks DataTypeControlFactoryV2 to build a
 * control for Property and adds it, and later reads ask the same factory to pull the value back
 * out of that first child control.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.EntitiesV2.Definitions;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Controls
{
    [ValidationPropertyAttribute("Text")]
    public class PropertyEditor : UserControl
    {
        public IProperty Property { get; set; }

        public object GetValue()
        {
            // Reading before data binding has added the control fails here instead of at
            // Controls[0].
            if (Controls.Count == 0)
                throw new Exception("This instance of \"ControlFactory\" does not contain any controls");
            return new DataTypeControlFactoryV2(Page).GetValueFromControl(Controls[0]);
        }

        public string Text
        {
            get { return GetValue().ToString(); }
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);

            var viewFactory = new DataTypeControlFactoryV2(Page);
            var control = viewFactory.CreateControl(Property);

            Controls.Add(control);
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
