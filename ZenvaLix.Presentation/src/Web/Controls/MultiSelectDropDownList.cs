using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace ZenvaLix.Presentation.Web.Controls
{ 
    /// <summary>
    /// A list-control which allows the end user to multi select in the control.
    /// The list will be posted back as a comma separated list.
    /// </summary>
    public class MultiSelectDropDownList : Control
    { 
        private readonly string _id;
        private readonly IEnumerable<KeyValuePair<string, string>> _values;
        private IEnumerable<string> _selectedValues;
        public const string MultiSelectEnumSeparator = "|";

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiSelectDropDownList"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="values">The values.</param>
        /// <param name="selectedValues">The selected values.</param>
        public MultiSelectDropDownList(string id, IEnumerable<KeyValuePair<string, string>> values, IEnumerable<string> selectedValues)
        {
            _id = id;
            _values = values;
            // selectedValues must not be null on a request that is not a POST, because Render
            // calls Contains on it then.
            _selectedValues = selectedValues;
        }

        /// <summary>
        /// Renders's the multi-selct list in the form of the HTML.
        /// If context has valid form-values: Overwrite selected values by context ones.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            //Must be done within render.
            if (DoesContextFormHaveValues())
                _selectedValues = GetSelectedValues();

            // The name matches the id, so the browser posts the chosen options under the same key
            // that GetSelectedValues reads. Several chosen options arrive there joined by commas.
            writer.Write("<select id='{0}' name='{0}' class='uc-multi-select-list mediumWidth' multiple='multiple' runat='server'>", GetUniqueId());

            foreach (KeyValuePair<string, string> item in _values)
            {
                // Keys must not contain commas, because GetSelectedValues splits the posted value
                // on commas. Keys and texts are HTML-encoded in the markup, but the selection
                // check compares raw keys.
                writer.Write("<option value='{0}' {1}>{2}</option>", HttpUtility.HtmlEncode(item.Key),
                    _selectedValues.Contains(item.Key) ? "selected='selected'" : string.Empty,
                    HttpUtility.HtmlEncode(item.Value));
            }
            writer.Write("</select>");
        }


        /// <summary>
        /// Gets the selected values.
        /// </summary>
        /// <returns></returns>
        public IList<string> GetSelectedValues()
        {
            // A select with no chosen option posts no field, so an empty list comes back. For
            // example, options "a" and "b" both chosen post "a,b", which becomes ["a", "b"].
            string commaSeparatedValue = HttpContext.Current.Request.Form[GetUniqueId()];

            if (string.IsNullOrWhiteSpace(commaSeparatedValue))
                return new List<string>();

            //Request.Form is encoded. Hence we can safely use commas.
            //NOTE: We do not use HtmlEncode at the moment of making the request when initializing. This is Because some chars,
            //apperently are removed by those action-filters, regardless if HtmlEncoded or not.
            return commaSeparatedValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        protected bool DoesContextFormHaveValues()
        {
            // Any POST counts, so on every postback the posted selection replaces the
            // constructor's selectedValues, even when it is empty.
            return HttpContext.Current.Request.HttpMethod == "POST";
        }

        /// <summary>
        /// Gets the unique id.
        /// Make it unique per context. 
        /// </summary>
        /// <returns></returns>
        protected string GetUniqueId()
        {
            // The parent's ClientID keeps equal _id values apart under different parents. The
            // result must be the same at render and on postback.
            return this.Parent.ClientID + this._id;
        }
    }
}
