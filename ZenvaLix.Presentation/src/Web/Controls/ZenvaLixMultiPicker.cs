/*
 * Server panel that emits a zenvalix-multi-picker element set up through attributes, and on
 * postback reads the chosen values back from the form field named by formName. The constructor
 * fixes the form name, preselected values, tree section and picker type. CreateChildControls
 * writes them onto the element, and GetSelectedValues parses what the client posted under that
 * name.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web.Controls.Extensions;

namespace ZenvaLix.Presentation.Web.Controls
{
    public class  ZenvaLixMultiPicker : Panel
    {
        private readonly string _formName;
        private readonly IList<string> _preSelectedValues;
        private readonly TreeSection _treeSection;
        private readonly PickerType _pickerType;

        public ZenvaLixMultiPicker(string formName, IList<string> preSelectedValues, TreeSection treeSection, PickerType pickerType)
        {
            _formName = formName;
            _preSelectedValues = preSelectedValues;
            _treeSection = treeSection;
            _pickerType = pickerType;
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            var attribute = Attributes["class"];

            if (string.IsNullOrEmpty(attribute))
                attribute = string.Empty;

            // Appends rather than replaces, so an existing class "wide" becomes "wide
            // multipicker-container", and no class becomes " multipicker-container".
            Attributes["class"] = attribute + " multipicker-container";
        }

        protected virtual string GetPickerTypeInternal()
        {
            // ProductAndVariants expands into two checkbox types, giving "Product,ProductVariant";
            // every other value uses its enum name.
            if (_pickerType == PickerType.ProductAndVariants)
                return string.Join(",", PickerType.Product, PickerType.ProductVariant);

            return _pickerType.ToString();
        }

        public IEnumerable<string> GetSelectedValues()
        {
            // Strips brackets and quotes from a posted array and splits on commas, so ["12","15"]
            // gives 12 and 15, with empty pieces dropped. The form must carry the field, because a
            // missing one makes Replace throw.
            return HttpContext.Current.Request.Form[_formName].Replace("[", "").Replace("]", "").Replace("\"", "").Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            var multipickerControl = new HtmlGenericControl("zenvalix-multi-picker");
            multipickerControl.Attributes["form-name"] = _formName;
            // Preselected values are joined with commas, the same separator GetSelectedValues
            // splits on.
            multipickerControl.Attributes["pre-selected-values"] = string.Join(",", _preSelectedValues);
            multipickerControl.Attributes["content-picker-type"] = _treeSection.ToString();
            multipickerControl.Attributes["has-right-click-menu"] = "false";
            multipickerControl.Attributes["selected-node-style"] = "none";
            multipickerControl.Attributes["has-checkbox-for"] = GetPickerTypeInternal();
            multipickerControl.Attributes["icon-folder"] = "zenvaLix";

            Controls.Add(multipickerControl);
        }
    }
}
