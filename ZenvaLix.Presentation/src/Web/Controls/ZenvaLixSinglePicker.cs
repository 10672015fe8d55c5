/*
 * Single-selection counterpart of the multi picker. It renders the same zenvalix-multi-picker
 * element with multi-select set to false and reads one value back from the posted form field. The
 * constructor fixes the form name, preselected value, tree section and picker type,
 * CreateChildControls writes them as attributes, and GetSelectedValue returns the first posted
 * entry.
 */
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web.Controls.Extensions;

namespace ZenvaLix.Presentation.Web.Controls
{
    public class ZenvaLixSinglePicker : Panel
    {
        private readonly string _formName;
        private readonly string _preSelectedValue;
        private readonly TreeSection _treeSection;
        private readonly PickerType _pickerType;

        public ZenvaLixSinglePicker(string formName, string preSelectedValue, TreeSection treeSection, PickerType pickerType)
        {
            _formName = formName;
            _preSelectedValue = preSelectedValue;
            _treeSection = treeSection;
            _pickerType = pickerType;
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            var attribute = Attributes["class"];

            if (string.IsNullOrEmpty(attribute))
                attribute = string.Empty;

            // Appends to any existing class, so "wide" becomes "wide singlepicker-container".
            Attributes["class"] = attribute + " singlepicker-container";
        }

        protected virtual string GetPickerTypeInternal()
        {
            // ProductAndVariants expands to "Product,ProductVariant"; other values use their enum
            // name.
            if (_pickerType == PickerType.ProductAndVariants)
                return string.Join(",", PickerType.Product, PickerType.ProductVariant);

            return _pickerType.ToString();
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            var multipickerControl = new HtmlGenericControl("zenvalix-multi-picker");
            multipickerControl.Attributes["form-name"] = _formName;
            // The single preselected value is written as given, with no joining.
            multipickerControl.Attributes["pre-selected-values"] = _preSelectedValue;
            multipickerControl.Attributes["content-picker-type"] = _treeSection.ToString();
            multipickerControl.Attributes["has-right-click-menu"] = "false";
            // Forces single selection on the client element, which the multi picker leaves unset.
            multipickerControl.Attributes["multi-select"] = "false";
            // The raw enum name goes under "pickertype", not "has-checkbox-for", so
            // ProductAndVariants is not expanded here.
            multipickerControl.Attributes["pickertype"] = _pickerType.ToString();
            multipickerControl.Attributes["icon-folder"] = "zenvaLix";

            Controls.Add(multipickerControl);
        }

        public string GetSelectedValue()
        {
            // Parses the posted value the way the multi picker does, so ["12"] gives "12". If
            // nothing is left after splitting, FirstOrDefault returns null, and a missing form
            // field makes Replace throw.
            var splitValues = HttpContext.Current.Request.Form[_formName].Replace("[", "").Replace("]", "").Replace("\"", "").Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            return splitValues.FirstOrDefault();
        }
    }
}
