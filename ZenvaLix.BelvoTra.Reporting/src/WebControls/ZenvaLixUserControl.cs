/*
 * Prepends a filter bar to the control: a header iframe, start and end date inputs, a currency
 * selector and an Update Charts button. OnInit builds all of it as one HTML string and inserts it
 * as the first child control. The dates come from the session's StartDate and EndDate entries,
 * falling back to defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.BelvoTra.Reporting.Helpers;

namespace ZenvaLix.BelvoTra.Reporting.WebControls
{
    public class ZenvaLixUserControl : UserControl
    {
        protected override void OnInit(EventArgs e)
        {
            var mothershipUrl = UrlHelper.AddAccountInfoAndCallbackParamsToUrl(Constants.Urls.Remote.HeaderBar);

            var today = DateTime.Today;
            var start = getStartDate();
            var end = getEndDate();

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"<iframe src=""{0}"" width=""100%"" height=""32px"" frameborder=""0"" scrolling=""no""></iframe>",
                mothershipUrl);
            sb.Append(@"<div id=""filters"">");
            // The {0:yyyy-MM-dd} format is the value form an HTML date input accepts. Setting max
            // to today stops either picker from going past today.
            sb.AppendFormat(@"<input type=""date"" class=""start-date"" value=""{0:yyyy-MM-dd}"" max=""{1:yyyy-MM-dd}"" />",
                start, today);
            sb.AppendFormat(@"<input type=""date"" class=""end-date"" value=""{0:yyyy-MM-dd}"" max=""{1:yyyy-MM-dd}"" />",
                end, today);

            RenderCurrencyDropDownList(sb);
            

            sb.Append(@"<button class=""update-charts"">Update Charts</button>");
            sb.Append(@"</div>");

            var literal = new Literal {Text = sb.ToString()};
            // AddAt(0) places the bar before any controls already added to this one.
            Controls.AddAt(0, literal);
        }

        private void RenderCurrencyDropDownList(StringBuilder sb)
        {
            IList<Currency> allCurrencies = Currency.Find(c => !c.Deleted);
            if(!allCurrencies.Any()) return;

            // A single currency is emitted as a hidden input, so the page can read it without
            // offering a choice. With no currencies, nothing is written.
            if(allCurrencies.Count() == 1)
            {
                sb.AppendFormat(@"<input type=""hidden"" class=""currency"" value=""{0}"" />",
	                allCurrencies.First().Name);
                return;
            }

            sb.Append(@"<select class=""currency"">");
            foreach(var currency in allCurrencies)
            {
                // Options have no value attribute, so the browser submits the Name text itself.
                sb.AppendFormat(@"<option>{0}</option>",
	                currency.Name);
            }
            sb.Append(@"</select>");
        }

        private static DateTime getDateFromSession(string key, DateTime defaultValue)
        {
            var value = HttpContext.Current.Session[key];
            // Missing, blank or unparsable session values fall back to the default. TryParse uses
            // the current culture.
            if(value == null || string.IsNullOrWhiteSpace(value.ToString())) return defaultValue;

            DateTime date;
            return DateTime.TryParse(value.ToString(), out date) ? date : defaultValue;
        }

        private static DateTime getStartDate()
        {
            // With today as day D, the defaults give start D-7 and end D-1, a seven-day window
            // that ends yesterday.
            return getDateFromSession("StartDate", DateTime.Today.AddDays(-7));
        }

        private static DateTime getEndDate()
        {
            return getDateFromSession("EndDate", DateTime.Today.AddDays(-1));
        }
    }

}
