/*
 * Turns catalog products into dynamic view objects and accepts partial updates to them over HTTP.
 * AddBuiltInProperties and MapMetadata fill a caller's dynamic product with fixed built-in fields
 * and a metadata block. Definitions lists product definitions by name and Guid. Update applies a
 * PATCH for one culture: it loads the product, checks access, updates built-in properties and then
 * user-defined ones, and merges their validation errors. It saves or rejects the product depending
 * on whether any error touches a property the request sent. Custom exceptions raised along the way
 * are turned into 400, 404 or 401 responses.
 */
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

using ZenvaLix.SystemHttp.Models;
using Definition = ZenvaLix.SystemHttp.Models.Definition;
using Guid = System.Guid;
using CategoryDefinition = ZenvaLix.SystemHttp.Models.CategoryDefinition;
using ZenvaLix.SystemHttp.Validators;
using ZenvaLix.SystemHttp.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using System.Net;
using ZenvaLix.Exceptions;
using Newtonsoft.Json;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
	public partial class ProductController : ApiController
	{
		/// <summary>
		/// Each built-in field becomes an object holding its Value plus a fixed Guid, so the same
		/// field carries the same Guid for every product.
		/// </summary>
		protected virtual void AddBuiltInProperties(dynamic product, ProductBuiltInPropertiesQueryResult productBuiltInPropertiesQueryResult)
		{
			product.Sku = new { Value = productBuiltInPropertiesQueryResult.Sku, Guid = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B") };
			product.VariantSku = new { Value = productBuiltInPropertiesQueryResult.VariantSku, Guid = new Guid("F6EA1847-2A0B-42D0-8255-33970AC868E2") };
			product.Name = new { Value = productBuiltInPropertiesQueryResult.Name, Guid = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A") };
			product.DisplayName = new { Value = productBuiltInPropertiesQueryResult.DisplayName, Guid = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B") };
			product.CreatedBy = new { Value = productBuiltInPropertiesQueryResult.CreatedBy, Guid = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D") };
			product.CreatedOn = new { Value = productBuiltInPropertiesQueryResult.CreatedOn, Guid = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423") };
			product.ModifiedBy = new { Value = productBuiltInPropertiesQueryResult.ModifiedBy, Guid = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D") };
			product.ModifiedOn = new { Value = productBuiltInPropertiesQueryResult.ModifiedOn, Guid = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B") };
			product.Guid = new { Value = productBuiltInPropertiesQueryResult.Guid, Guid = new Guid("267C422B-A632-4D2C-9066-5D210C748178") };
			product.DisplayOnWebsite = new { Value = productBuiltInPropertiesQueryResult.DisplayOnWebsite, Guid = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C") };
			product.SortOrder = new { Value = productBuiltInPropertiesQueryResult.SortOrder, Guid = new Guid("7FF733F7-689E-416F-95F7-EC4DD179829B") };
			product.LongDescription = new { Value = productBuiltInPropertiesQueryResult.LongDescription, Guid = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D") };
			product.ShortDescription = new { Value = productBuiltInPropertiesQueryResult.ShortDescription, Guid = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5") };
			// Removing null from a one-element array turns a missing image id into an empty array;
			// a present id gives a one-element array.
			product.PrimaryImage = new { Value = new[] { productBuiltInPropertiesQueryResult.PrimaryImageId }.Except(new string[] { null }).ToArray(), Name = productBuiltInPropertiesQueryResult.PrimaryImageName,
				Url = productBuiltInPropertiesQueryResult.PrimaryImageUrl, Guid = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79") };
			product.ThumbnailImage = new { Value = new[] { productBuiltInPropertiesQueryResult.ThumbnailImageId }.Except(new string[] { null }).ToArray(),
				Name = productBuiltInPropertiesQueryResult.ThumbnailImageName, Url = productBuiltInPropertiesQueryResult.ThumbnailImageUrl, Guid = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B") };
			// Unlike the other fields, Value here is always a one-element array holding the
			// definition's Guid, and Name carries the definition's name.
			product.Definition = new { Name = productBuiltInPropertiesQueryResult.Definition.Name, Value = new[] { productBuiltInPropertiesQueryResult.Definition.Guid }, Guid = new Guid("B2E32074-8C38-4159-8F8A-FF2151774603") };
		}

		/// <summary>
		/// productUrl defaults to null, so the Meta block's ProductUrl is null whenever the caller
		/// omits it.
		/// </summary>
		protected virtual void MapMetadata(dynamic product, Guid definitionGuid, string definitionName, Guid entityGuid, string createdBy, DateTime createdOn, string modifiedBy, DateTime modifiedOn,
			string nodeType, string productUrl = null)
		{
			product.Meta = new MetaData { Definition = new Definition { Guid = definitionGuid, Name = definitionName }, EntityGuid = entityGuid, CreatedBy = createdBy, CreatedOn = createdOn, ModifiedBy = modifiedBy, ModifiedOn = modifiedOn, NodeType = nodeType, ProductUrl = productUrl };
		}
        [Route("definitions"), HttpGet]
        public async Task<IHttpActionResult> Definitions()
		{
			// Only definitions of type "Products" are requested; each is cut down to its Name and
			// Guid before being returned as JSON.
			var result = ShallowProductDefinitionQuery.Execute(new DefinitionsForTypeQueryArgs()
			{
				Type = "Products"
			});
			IEnumerable<CategoryDefinition> definitions = result.Items.Select(x => new CategoryDefinition()
			{
				Name = x.Name,
				Guid = x.Guid
			});
			return Json(definitions);
        }


        [Route("definitions/full"), HttpGet]
        public async Task<IHttpActionResult> FullDefinitions()
        {
            return Json(true);
        }

		[Route("{productGuid:guid}/{cultureCode}"), HttpPatch]
		public IHttpActionResult Update([FromUri] Guid productGuid, [FromUri] string cultureCode, [FromBody] Dictionary<string, JToken> request)
		{
			try
			{

				// A missing or blank culture code is reported as not found, so it ends up as a 404
				// rather than a 400.
				if (string.IsNullOrWhiteSpace(cultureCode))
				{
					throw new NotFoundException("Culture code must be given");
				}

				// The keys the client sent are captured here, before any updates, and used later
				// to decide whether validation errors block the save.
				string[] updatedProperties = request.Keys.ToArray();

				Product product = ProductRepository.SingleOrDefault(prod => prod.Guid == productGuid);

				if (product == null)
				{
					throw new NotFoundException(string.Format("Could not find product with id {0}", productGuid));
				}

				// Access is asserted before any property changes, so a rejected caller leaves the
				// loaded product untouched.
				AssertAccess(product);

				UpdateBuiltInProperties(product, cultureCode, request);

				Dictionary<string, List<string>> dataValidationResult =
					ValidateBuiltInProperties(product, cultureCode);

				// User-defined properties are only updated and validated when the product has a
				// definition; they receive the built-in errors found so far.
				if (product.ProductDefinition != null)
				{
					Dictionary<string, List<string>> validationResult = UpdateAndValidateUserDefinedProperties(cultureCode, request, product,
						dataValidationResult);

					dataValidationResult = dataValidationResult.Union(validationResult).ToDictionary(
						k => k.Key,
						v => v.Value);
				}

				// Key matching is case-insensitive: a request with "name" and an error under
				// "Name" counts as a hit, so the update is rejected with 400 and nothing is saved.
				if (dataValidationResult.Keys.Intersect(updatedProperties, StringComparer.OrdinalIgnoreCase).Any())
				{
					throw new DetailedValidationException(dataValidationResult);
				}

				// Errors only on properties the request did not send do not block the save: for a
				// request with "Name" and an error under "ShortDescription", the product is saved
				// and the errors come back as camel-cased JSON.
				if (dataValidationResult.Any())
				{
					SaveProductPipeline.Execute(product);
					return Json(dataValidationResult, ViewHelpers.CamelCase);
				}
				else
				{
					SaveProductPipeline.Execute(product);
					return Ok();
				}
			}
			catch (DetailedValidationException e)
			{
				// The error dictionary itself becomes the 400 body, serialized with the same
				// camel-case settings as the success path.
				var response = new HttpResponseMessage(HttpStatusCode.BadRequest);

				var responseContent =
					JsonConvert.SerializeObject(e.Errors,
						ViewHelpers.CamelCase);

				response.Content = new StringContent(responseContent, Encoding.Default, "application/json");

				return new ResponseMessageResult(response);
			}
			catch (ValidationException e)
			{
				return new BadRequestErrorMessageResult(e.Message, this);
			}
			catch (NotFoundException e)
			{
				return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, e.Message));
			}
			catch (UnauthorizedException e)
			{
				// An UnauthorizedException anywhere in the try block becomes a 401 carrying the
				// exception message.
				return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, e.Message));
			}
		}
	}
}
