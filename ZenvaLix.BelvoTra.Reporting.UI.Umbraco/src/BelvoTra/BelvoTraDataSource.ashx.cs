/*
 * Answers report requests with JSON. ProcessRequest resolves a reporting service, reads StartDate,
 * EndDate and Currency from the query string into a DateFilter, and copies that filter into
 * session. It then maps the method query parameter to one service call that takes the filter, and
 * serializes the returned aggregates to the response. The service, context and filter live in
 * instance fields that ProcessRequest sets in order, so _context must be assigned before the
 * filter is read, and the filter must be built before any report runs.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using ZenvaLix.Infrastructure;
using ZenvaLix.BelvoTra.Reporting.Entities;
using ZenvaLix.BelvoTra.Reporting.Interfaces;
using ZenvaLix.BelvoTra.Reporting.Serialisers;

namespace ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra
{
    /// <summary>
    /// IRequiresSessionState is what gives this handler access to Session, which
    /// SaveDateFilterInSession writes to on every request.
    /// </summary>
    public class BelvoTraDataSource : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Per-request state. IsReusable returns false, so one instance serves one request and
        /// these fields are not shared between requests.
        /// </summary>
        private DateFilter _dateFilter;
        private IReportingService _service;
        private HttpContext _context;

        public void ProcessRequest(HttpContext context)
        {
            _service = getService();
            _context = context;

            GetDateFilterFromQueryString();
            // Runs before the report, so the session holds this request's filter even when the
            // method name is rejected.
            SaveDateFilterInSession();

            string method = _context.Request.QueryString["method"];

            IEnumerable<DateAggregate> results = RunReport(method);

            outputData(results);
        }

        private IEnumerable<DateAggregate> RunReport(string method)
        {
            // Matching ignores case, so OrdersByDay is lowered to ordersbyday. Any other name
            // throws NotImplementedException, and then no JSON is written.
            switch (method.ToLower())
            {
                case "ordersbyday":
                    return returnOrdersByDay();
                case "ordersbysku":
                    return returnOrdersBySku();
                case "ordersbystatus":
                    return returnOrdersByStatus();
                case "abandonedbasketsvaluebyday":
                    return returnAbandonedBasketsValueByDay();
                case "mostpopularproductsincart":
                    return returnMostPopularProductsInCart();
                case "customersbydatecreated":
                    return returnCustomersByDateCreated();
                case "countofcustomersbydatecreated":
                    return returnCountOfCustomersByDateCreated();
                case "topcustomersbycount":
                    return returnTopCustomersByCount();
                case "topcustomersbyvalue":
                    return returnTopCustomersByValue();
                case "productsmostsold":
                    return returnProductsMostSold();
                case "productslowonstock":
                    return returnProductsLowOnStock();
                default:
                    throw new NotImplementedException(method+ " is not known");
            }
        }

        private void GetDateFilterFromQueryString()
        {
            string currency = _context.Request.QueryString["Currency"];
            var startDate = parseDateFromQueryString("StartDate");
            var endDate = parseDateFromQueryString("EndDate");

            _dateFilter = new DateFilter
                {
                    StartDate = startDate,
                    EndDate = endDate,
                    Currency = currency
                };
        }

        private void SaveDateFilterInSession()
        {
            // Dates are stored in session as DateTime.ToString text, which follows the server's
            // current culture.
            _context.Session["StartDate"] = _dateFilter.StartDate.ToString();
            _context.Session["EndDate"] = _dateFilter.EndDate.ToString();
            _context.Session["Currency"] = _dateFilter.Currency;
        }

        private IEnumerable<DateAggregate> returnOrdersByDay()
        {
            return _service.OrdersByDay(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnOrdersBySku()
        {
            return _service.ProductsMostSold(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnOrdersByStatus()
        {
            return _service.OrdersByStatus(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnAbandonedBasketsValueByDay()
        {
            return _service.AbandonedBasketsValueByDay(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnCountOfCustomersByDateCreated()
        {
            return _service.CountOfCustomersByDateCreated(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnCustomersByDateCreated()
        {
            return _service.CustomersByDateCreated(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnMostPopularProductsInCart()
        {
            return _service.MostPopularProductsInCart(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnTopCustomersByValue()
        {
            return _service.TopCustomersByValue(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnTopCustomersByCount()
        {
            return _service.TopCustomersByCount(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnProductsMostSold()
        {
            return _service.ProductsMostSold(_dateFilter);
        }

        private IEnumerable<DateAggregate> returnProductsLowOnStock()
        {
            return _service.ProductsLowOnStock(_dateFilter);
        }

        private void outputData(IEnumerable<DateAggregate> data)
        {
            var serializer = new JavaScriptSerializer();
            // DateTimeConverter is registered before Serialize so the serializer uses it for the
            // types it declares.
            serializer.RegisterConverters(new List<JavaScriptConverter>
                {
                    new DateTimeConverter()
                });

            // The whole result is enumerated and serialized into one string before anything is
            // written, so an error while enumerating the service's results throws before any
            // output.
            string JSON = serializer.Serialize(data);
            _context.Response.ContentType = "application/json";
            _context.Response.Write(JSON);
        }

        /// <summary>
        /// Falls back to DateTime.Today (midnight of the current day) when the parameter is
        /// missing, blank or unparsable; for example, StartDate=abc yields today. TryParse uses the
        /// current culture, so the same text can parse differently on differently configured
        /// servers.
        /// </summary>
        private DateTime parseDateFromQueryString(string key)
        {
            string value = _context.Request.QueryString[key];
            var defaultDate = DateTime.Today;

            if (string.IsNullOrWhiteSpace(value))
                return defaultDate;

            DateTime date;

            if (DateTime.TryParse(value, out date))
                return date;

            return defaultDate;
        }

        private IReportingService getService()
        {
            // Resolved from the ObjectFactory container on each request, since ProcessRequest
            // calls this first.
            return ObjectFactory.Instance.Resolve<IReportingService>();
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
