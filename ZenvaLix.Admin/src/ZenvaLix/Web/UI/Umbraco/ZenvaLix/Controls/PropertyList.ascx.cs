/*
 * Binds a set of properties, sorted by their definition field's SortOrder, to a repeater of editor
 * controls, and copies each editor's value back onto its property. The Properties setter stores
 * the sorted list and makes it the repeater's data source. UpdateProperties pairs editors and
 * properties by position, so both must keep the same order and count. Page_Load runs that
 * copy-back on every load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Umbraco.Controls;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Controls
{
    public class PropertyList : UserControl
    {
        private ICollection<IProperty> _Properties;
        protected Repeater PropertyListRepeater;

        public ICollection<IProperty> Properties
        {
            private get
            {
                return _Properties;
            }
            set
            {
                // ToList fixes the sorted order once, so later reads of _Properties match the
                // order the repeater rendered.
                PropertyListRepeater.DataSource = _Properties = value.OrderBy(x => x.GetDefinitionField().SortOrder).ToList();
            }
        }

        public void UpdateProperties()
        {
            PropertyRepeaterAdapter propertyAdapter = new PropertyRepeaterAdapter();
            PropertyEditor[] controls = propertyAdapter.ExtractControls<PropertyEditor>(PropertyListRepeater);

            int i = 0;
            foreach (IProperty property in _Properties)
            {
                // The i-th editor found in the repeater writes the i-th property in sort order.
                property.SetValue(controls[i++].GetValue());
            }
        }

        public ICollection<IProperty> GetUpdatedProperties()
        {
            UpdateProperties();
            return Properties;
        }

        public string CultureCode
        {
            get { return Globalization.CultureCode; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            UpdateProperties();
        }
    }
}
