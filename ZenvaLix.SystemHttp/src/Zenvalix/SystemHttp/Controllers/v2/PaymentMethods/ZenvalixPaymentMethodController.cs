/*
 * Serves HTTP endpoints for payment methods: create, fetch one, list, delete, plus lists of
 * pipelines and payment method services and the payment method definition. Each action that takes
 * a culture code first checks that it parses and answers 400 before doing anything else if it does
 * not. It then runs the settings access check inside an exception-to-status wrapper, calls the
 * payment method service and serializes the result as camel-cased JSON. The two definition
 * endpoints build their data from constants and never call the service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Http;
using System.Web.Http.Results;
using System.Threading.Tasks;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.Extensions;
using ZenvaLix.Mappers;
using ZenvaLix.Transactions.PaymentMethods;
using ZenvaLix.Transactions.PaymentMethods.Models;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Marketing.Models;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Controllers.v2.PaymentMethods
{
    [EnsureUserCulture]
    [IsAuthenticated]
    [RoutePrefix("Zenvalixapi/v2/paymentMethods")]
    public class ZenvalixPaymentMethodController : ZenvalixApiBaseController
    {
        /// <summary>
        /// Resolved from the object factory on every access rather than cached, so each action asks
        /// the factory for the service again.
        /// </summary>
        protected IPaymentMethodService PaymentMethodService => ObjectFactory.Instance.Resolve<IPaymentMethodService>();

        [HttpPost]
        [Route("{cultureCode}")]
        public async Task<IHttpActionResult> CreatePaymentMethod([FromBody]CreatePaymentMethodRequest createPaymentMethodRequest, [FromUri] string cultureCode)
        {
            // The parsed culture is discarded, and the request body goes to the service unchanged,
            // so the culture code here only gates the call.
            if (!cultureCode.TryParseCultureInfo(out _))
            {
                return BadRequest($"CultureCode {cultureCode} is not valid");
            }

            // The access check sits inside the wrapper, so any exception it throws goes through
            // the same translation as service failures.
            return await this.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                SecurityService.CanAccessSettings();

                CreatePaymentMethodResponse createPaymentMethodResponse = PaymentMethodService.Create(createPaymentMethodRequest);

                // The JsonResult is executed at once with a default cancellation token, and its
                // HttpResponseMessage is wrapped so the wrapper can return it as an
                // IHttpActionResult.
                return new ResponseMessageResult(await Json(createPaymentMethodResponse, ViewHelpers.CamelCase).ExecuteAsync(default));
            });
        }

        [HttpGet]
        [Route("{paymentMethodGuid:guid}/{cultureCode}")]
        public async Task<IHttpActionResult> GetPaymentMethod([FromUri]Guid paymentMethodGuid, [FromUri] string cultureCode)
        {
            if (!cultureCode.TryParseCultureInfo(out _))
            {
                // The message differs from the one in CreatePaymentMethod and does not echo the
                // rejected code.
                return BadRequest("CultureCode does not match any known culture.");
            }

            return await this.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                SecurityService.CanAccessSettings();

                GetPaymentMethodRequest request = new GetPaymentMethodRequest
                {
                    Guid = paymentMethodGuid
                };

                PaymentMethodResponse paymentMethodResponse = PaymentMethodService.Get(request);

                // A single payment method is still returned as a one-element array, which gives it
                // the same JSON shape as GetMany.
                List<IDictionary<string, object>> getPaymentMethodResponse = new List<IDictionary<string, object>>();

                var mapper = new PaymentMethodDataMapper();
                // The mapper fills the fresh dictionary from the service response, and that
                // dictionary is what gets serialized.
                getPaymentMethodResponse.Add(
                    mapper.AddBuiltInProperties(new Dictionary<string, object>(), paymentMethodResponse));

                return new ResponseMessageResult(await Json(getPaymentMethodResponse, ViewHelpers.CamelCase).ExecuteAsync(default));
            });
        }

        [HttpGet]
        [Route("{cultureCode}")]
        public async Task<IHttpActionResult> GetMany([FromUri] string cultureCode, [FromUri] int limit = 30, [FromUri] int startAt = 0, [FromUri]string searchTerm = null)
        {
            // This is the only action that keeps the parsed culture, because the list request
            // needs it.
            if (!cultureCode.TryParseCultureInfo(out CultureInfo cultureInfo))
            {
                return BadRequest("CultureCode does not match any known culture.");
            }

            return await this.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                SecurityService.CanAccessSettings();

                // Limit and start are passed through without range checks. A call with no query
                // values asks for Limit 30, Start 0 and a null search term.
                GetManyPaymentMethodsRequest request = new GetManyPaymentMethodsRequest
                {
                    CultureInfo = cultureInfo,
                    Limit = limit,
                    Start = startAt,
                    SearchTerm = searchTerm
                };

                GetManyPaymentMethodsResponse paymentMethodResponse = PaymentMethodService.GetMany(request);

                List<IDictionary<string, object>> getPaymentMethodResponse = new List<IDictionary<string, object>>();

                // One mapper serves every item. Each item gets its own new dictionary, so entries
                // from different payment methods never mix.
                var mapper = new PaymentMethodDataMapper();

                // If the service returns no payment methods, the response is an empty JSON array.
                foreach (var paymentMethod in paymentMethodResponse.PaymentMethods)
                {
                    getPaymentMethodResponse.Add(mapper.AddBuiltInProperties(new Dictionary<string, object>(), paymentMethod));
                }

                return new ResponseMessageResult(await Json(getPaymentMethodResponse, ViewHelpers.CamelCase).ExecuteAsync(default));
            });
        }

        [HttpDelete]
        [Route("{paymentMethodGuid:guid}/{cultureCode}")]
        public IHttpActionResult DeletePaymentMethod([FromUri] Guid paymentMethodGuid, [FromUri] string cultureCode)
        {
            if (!cultureCode.TryParseCultureInfo(out _))
            {
                return BadRequest("CultureCode does not match any known culture.");
            }

            // Uses the synchronous wrapper because nothing in this action is awaited. On success
            // it returns 200 with no body.
            return this.TranslatingExceptionToHttpStatus(() =>
            {
                SecurityService.CanAccessSettings();

                DeletePaymentMethodRequest request = new DeletePaymentMethodRequest
                {
                    Guid = paymentMethodGuid
                };

                PaymentMethodService.Delete(request);

                return Ok();
            });
        }

        [HttpGet]
        [Route("pipelines/{cultureCode}")]
        public async Task<IHttpActionResult> GetPaymentMethodPipelines([FromUri]string cultureCode)
        {
            if (!cultureCode.TryParseCultureInfo(out _))
            {
                return BadRequest("CultureCode does not match any known culture.");
            }

            return await this.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                SecurityService.CanAccessSettings();

                GetPaymentMethodPipelinesResponse pipelinesResponse = PaymentMethodService.GetPipelines();

                // Only the Pipelines collection is serialized, not the surrounding response
                // object.
                return new ResponseMessageResult(await Json(pipelinesResponse.Pipelines, ViewHelpers.CamelCase).ExecuteAsync(default));
            });
        }

        [HttpGet]
        [Route("paymentMethodServices/{cultureCode}")]
        public async Task<IHttpActionResult> GetPaymentMethodServices([FromUri]string cultureCode)
        {
            if (!cultureCode.TryParseCultureInfo(out _))
            {
                return BadRequest("CultureCode does not match any known culture.");
            }

            return await this.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                SecurityService.CanAccessSettings();

                GetPaymentMethodServicesResponse paymentMethodServicesResponse = PaymentMethodService.GetPaymentMethodServices();

                // As with pipelines, only the inner collection reaches the client.
                return new ResponseMessageResult(await Json(paymentMethodServicesResponse.PaymentMethodServices, ViewHelpers.CamelCase).ExecuteAsync(default));
            });
        }

        [HttpGet]
        [Route("definitions")]
        public IHttpActionResult GetShallowDefinitions()
        {
            // Runs with no exception wrapper and no culture check, so anything thrown here
            // propagates out of the action untranslated.
            SecurityService.CanAccessSettings();

            // Json is called without ViewHelpers.CamelCase, so property names follow the default
            // serializer settings rather than the camel casing the other actions use.
            return Json(new List<Definition>{
                new Definition {
                    // new Guid throws a FormatException if the constant is not a valid GUID
                    // string.
                    Guid = new Guid(Constants.FieldIds.PaymentMethod.DefinitionGuid),
                    Name = Constants.FieldIds.PaymentMethod.DefinitionName,
                }
            });
        }

        [HttpGet]
        [Route("definitions/full")]
        public async Task<IHttpActionResult> GetFullDefinitions()
        {
            // Unlike the other actions, this access check sits before the wrapper, so its
            // exceptions are not translated.
            SecurityService.CanAccessSettings();

            return await this.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var definitions = new List<Dictionary<string, DefinitionField>>();

                // A query result is built by hand with one item from the payment method constants.
                // The meta mapper turns it into definition-field dictionaries without any query
                // being run.
                var queryResult = new EntityDefinitionsAndDefinitionFieldsQueryResult();
                queryResult.Items.Add(new EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                {
                    DefinitionName = Constants.FieldIds.PaymentMethod.DefinitionName,
                    DefinitionGuid = new Guid(Constants.FieldIds.PaymentMethod.DefinitionGuid)
                });

                var definitionsAndFields = new PaymentMethodMetaMapper().MapDefinitions(queryResult);

                // Copies the mapped dictionaries into the list that gets serialized. With one
                // hand-built item, the output holds whatever the mapper yields for that single
                // definition.
                definitions.AddRange(definitionsAndFields);

                return new ResponseMessageResult(await Json(definitions, ViewHelpers.CamelCase).ExecuteAsync(default));
            });

        }

    }
}
