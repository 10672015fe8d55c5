/*
 * Serves a GET that returns the address field definitions as camel-cased JSON. It builds a
 * one-item query result with a fixed definition name and GUID, and an address meta mapper turns it
 * into field dictionaries. The body runs inside TranslatingExceptionToHttpStatusAsync.
 */
using System;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Results;
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.Mappers;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;

namespace ZenvaLix.SystemHttp.Controllers.v2.Address
{
    [RoutePrefix("Zenvalixapi/v2/addresses")]
    [IsAuthenticated]
    [EnsureUserCulture]
    public class ZenvalixAddressController : ZenvalixApiBaseController
    {
        /// <summary>
        /// Used for getting the definition of a address
        /// </summary>
        [HttpGet]
        [Route("definitions/full")]
        public async Task<IHttpActionResult> AddressDefinitions()
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var definitionData = new List<Dictionary<string, DefinitionField>>();
                var result = new EntityDefinitionsAndDefinitionFieldsQueryResult();

                result.Items.Add(new EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                {
                    DefinitionName = "AddressDefinition",
                    DefinitionGuid = new Guid("E3E0DA38-E242-45BA-9F95-82ACBFA77DE7")
                });

                IList<Dictionary<string, DefinitionField>> definitionFields =
                    ((EntityMetaMapper)new AddressMetaMapper()).MapDefinitions(result);

                definitionData.AddRange(definitionFields);

                // Executing the JSON result right away yields the HttpResponseMessage itself, so
                // its headers can be changed before it is wrapped and returned; the default
                // cancellation token means the call cannot be cancelled.
                var res = await Json(definitionData, ViewHelpers.CamelCase).ExecuteAsync(default);

                // Public allows shared caches to store the response, but no max-age is set.
                res.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue
                {
                    Public = true
                };

                return (IHttpActionResult)new ResponseMessageResult(res);
            });
        }
    }

}
