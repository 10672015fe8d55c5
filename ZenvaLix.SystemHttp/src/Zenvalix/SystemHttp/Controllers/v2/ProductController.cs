/*
 * Builds JSON detail documents for a single product or variant in a given culture. Each action
 * runs a built-in-properties query and a custom-properties query, then fills one ExpandoObject in
 * three steps: metadata through MapMetadata, fixed fields through AddBuiltInProperties, and
 * per-field values through MapProperties. MapProperties shapes each value by its editor type,
 * asking ImageService or ContentService to resolve linked media and content. The finished document
 * is serialized with camel-case names, and all collaborators are resolved on demand from
 * ObjectFactory or PipelineFactory.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Web.Http;
using ZenvaLix.Api;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Models.RequestModels;
using ZenvaLix.SystemHttp.Validation;
using Product = ZenvaLix.EntitiesV2.Product;
using PropertyResponseModel = ZenvaLix.Catalog.Models.ProductPropertiesQueryResult.Item;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
  /// <summary>
  /// API controller for managing products and variants.
  /// </summary>
  /// <seealso cref="T:System.Web.Http.ApiController"/>
  [IsAuthenticated]
  [EnsureUserCulture]
  [RoutePrefix("Zenvalixapi/v2/products")]
  public partial class ProductController : ApiController
  {
    /// <summary>
    /// Every service, repository, query, validator and pipeline property below resolves from its
    /// factory each time it is read, and none of them is stored on the controller.
    /// </summary>
    public IPipeline<Product> DeleteProductPipeline => PipelineFactory.Create<Product>("DeleteProduct");
    public IQuery<ProductDefinitionsAndDefinitionFieldsQueryArgs, ProductDefinitionsAndDefinitionFieldsQueryResult> ProductDefinitionsQuery => ObjectFactory.Instance.Resolve<IQuery<ProductDefinitionsAndDefinitionFieldsQueryArgs, ProductDefinitionsAndDefinitionFieldsQueryResult>>("ProductDefinitionsAndDefinitionFieldsQuery");
    public ISecurityService SecurityService => ObjectFactory.Instance.Resolve<ISecurityService>();
    public IPathService PathService => ObjectFactory.Instance.Resolve<IPathService>();
    public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> ShallowProductDefinitionQuery => ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>();
    public IRepository<PriceGroup> PriceGroupRepository => ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>();
    public ILocalizationContext LocalizationContext => ObjectFactory.Instance.Resolve<ILocalizationContext>();
    public IRepository<ProductDefinition> ProductDefinitionRepository => ObjectFactory.Instance.Resolve<IRepository<ProductDefinition>>();
    public IQuery<ProductBuiltInPropertiesQueryArgs, ProductBuiltInPropertiesQueryResult> ProductBuiltInPropertiesQuery => ObjectFactory.Instance.Resolve<IQuery<ProductBuiltInPropertiesQueryArgs, ProductBuiltInPropertiesQueryResult>>();
    public IQuery<ProductPropertiesQueryArgs, ProductPropertiesQueryResult> ProductPropertiesQuery => ObjectFactory.Instance.Resolve<IQuery<ProductPropertiesQueryArgs, ProductPropertiesQueryResult>>();
    public IRepository<DataType> DataTypeRepository => ObjectFactory.Instance.Resolve<IRepository<DataType>>();
    public IImageService ImageService => ObjectFactory.Instance.Resolve<IImageService>();
    public IRepository<Product> ProductRepository => ObjectFactory.Instance.Resolve<IRepository<Product>>();
    public IRepository<ProductProperty> ProductPropertyRepository => ObjectFactory.Instance.Resolve<IRepository<ProductProperty>>();
    public IRepository<ProductDescriptionProperty> ProductDescriptionPropertyRepository => ObjectFactory.Instance.Resolve<IRepository<ProductDescriptionProperty>>();
    public IRepository<ProductDescription> ProductDescriptionRepository => ObjectFactory.Instance.Resolve<IRepository<ProductDescription>>();
    /// <summary>
    /// The product and variant validators share the type AbstractValidator&lt;Product&gt;, so they
    /// are told apart only by the registration name passed to Resolve.
    /// </summary>
    public AbstractValidator<Product> ProductValidator => ObjectFactory.Instance.Resolve<AbstractValidator<Product>>("ProductValidator");
    public AbstractValidator<Product> VariantValidator => ObjectFactory.Instance.Resolve<AbstractValidator<Product>>("VariantValidator");
    public IPipeline<Product> SaveProductPipeline => PipelineFactory.Create<Product>("SaveProduct");
    public ICreateProduct ProductCreator => ObjectFactory.Instance.Resolve<ICreateProduct>();
    public IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult> ProductsQuery => ObjectFactory.Instance.Resolve<IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult>>();
    public IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult> ProductsPropertiesQuery => ObjectFactory.Instance.Resolve<IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult>>();
    public IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult> ProductsUnitPriceQuery => ObjectFactory.Instance.Resolve<IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult>>();
    public IRepository<ProductRelation> ProductRelationRepository => ObjectFactory.Instance.Resolve<IRepository<ProductRelation>>();
    public IRepository<ProductRelationType> ProductRelationTypeRepository => ObjectFactory.Instance.Resolve<IRepository<ProductRelationType>>();
    public IContentService ContentService => ObjectFactory.Instance.Resolve<IContentService>();

    /// <summary>
    /// Gets the product details.
    /// </summary>
    /// <param name="productGuid">The product unique identifier.</param>
    /// <param name="cultureCode">The culture code.</param>
    /// <returns>IHttpActionResult.</returns>
    [HttpGet]
    [Route("{productGuid:guid}/{cultureCode}")]
    public IHttpActionResult ProductDetails([FromUri] Guid productGuid, [FromUri] string cultureCode)
    {
      // Built-in data supplies the definition, audit fields, ids and VariantSku that the metadata
      // and edit URL below are built from.
      ProductBuiltInPropertiesQueryResult productBuiltInData = ProductBuiltInPropertiesQuery.Execute(new ProductBuiltInPropertiesQueryArgs
      {
        CultureCode = cultureCode,
        ProductGuid = productGuid
      });

      // Limit is set to int.MaxValue so the query returns every custom property in one result
      // instead of a page of them.
      ProductPropertiesQueryResult productPropertiesData = ProductPropertiesQuery.Execute(new ProductPropertiesQueryArgs
      {
        CultureCode = cultureCode,
        ProductGuid = productGuid,
        Limit = int.MaxValue
      });

      // Substring(1) drops the first character of the path from PathService, so that path must be
      // at least one character long or Substring throws.
      string path = PathService.GetPath().Substring(1);
      // For example, a path remainder of "admin/", ProductId 12 and ParentCategoryId 3 give
      // "admin/catalog/EditProduct.aspx?id=12&parentCategoryId=3".
      string editUrl = $"{path}catalog/EditProduct.aspx?id={productBuiltInData.ProductId}&parentCategoryId={productBuiltInData.ParentCategoryId}";

      dynamic productData = new ExpandoObject();
      // The document type depends only on VariantSku: a null or empty SKU gives "product", and any
      // other value gives "productVariant".
      MapMetadata(productData, productBuiltInData.Definition.Guid, productBuiltInData.Definition.Name, productBuiltInData.Guid,
        productBuiltInData.CreatedBy, productBuiltInData.CreatedOn, productBuiltInData.ModifiedBy, productBuiltInData.ModifiedOn,
        string.IsNullOrEmpty(productBuiltInData.VariantSku) ? "product" : "productVariant", editUrl);
      AddBuiltInProperties(productData, productBuiltInData);
      // Each query item becomes a Property whose Guid is the item's ProductGuid, while the value
      // written into the document is keyed by the item's DefinitionFieldGuid.
      MapProperties(productData,
        new List<Property>(productPropertiesData.Items.Select(x => new Property
        {
          Editor = x.Editor,
          Name = x.Name,
          Selected = x.Selected,
          Value = x.Value,
          Guid = x.ProductGuid,
          DefinitionFieldGuid = x.DefinitionFieldGuid
        })));

      // Properties of the document, including the per-field names added by MapProperties, are
      // written with camel-case names.
      return Json(productData, ViewHelpers.CamelCase);
    }

    /// <summary>
    /// Gets the variant details.
    /// </summary>
    /// <param name="productGuid">The product unique identifier.</param>
    /// <param name="cultureCode">The culture code.</param>
    /// <returns>IHttpActionResult.</returns>
    [HttpGet]
    [Route("variants/{productGuid:guid}/{cultureCode}")]
    public IHttpActionResult VariantDetails([FromUri] Guid productGuid, [FromUri] string cultureCode)
    {
      ProductBuiltInPropertiesQueryResult productBuiltInData = ProductBuiltInPropertiesQuery.Execute(new ProductBuiltInPropertiesQueryArgs
      {
        CultureCode = cultureCode,
        ProductGuid = productGuid
      });

      // This is the same lookup as in ProductDetails except that IsVariant is set, so the query
      // returns the variant's own properties.
      ProductPropertiesQueryResult productPropertiesData = ProductPropertiesQuery.Execute(new ProductPropertiesQueryArgs
      {
        CultureCode = cultureCode,
        ProductGuid = productGuid,
        Limit = int.MaxValue,
        IsVariant = true
      });

      dynamic productData = new ExpandoObject();
      // Variants always get the type "productVariant" and a null edit URL, whatever their
      // VariantSku holds.
      MapMetadata(productData, productBuiltInData.Definition.Guid, productBuiltInData.Definition.Name, productBuiltInData.Guid,
        productBuiltInData.CreatedBy, productBuiltInData.CreatedOn, productBuiltInData.ModifiedBy, productBuiltInData.ModifiedOn,
        "productVariant", null);
      AddBuiltInProperties(productData, productBuiltInData);
      MapProperties(productData,
        new List<Property>(productPropertiesData.Items.Select(x => new Property
        {
          Editor = x.Editor,
          Name = x.Name,
          Selected = x.Selected,
          Value = x.Value,
          Guid = x.ProductGuid,
          DefinitionFieldGuid = x.DefinitionFieldGuid
        })));

      return Json(productData, ViewHelpers.CamelCase);
    }

    /// <summary>
    /// Adds one sub-object per property to productData, keyed by property name; productData must be
    /// an ExpandoObject or another IDictionary&lt;string, object&gt;, and a later property with the
    /// same name replaces the earlier one.
    /// </summary>
    protected virtual void MapProperties(object productData, IList<Property> properties)
    {
      var productDocument = productData as IDictionary<string, object>;
      foreach (Property property in properties)
      {
        dynamic productValue = new ExpandoObject();
        productValue.Guid = property.DefinitionFieldGuid;

        // An editor may appear in more than one list, so these checks are independent ifs, and a
        // later branch can replace the Selected value set by an earlier one.
        if (Constants.Editors.MediaEditors.Contains(property.Editor))
        {
          // Empty entries are removed, so "a,,b" yields ["a", "b"], while an empty Value yields an
          // empty array.
          string[] mediaGuidValues = property.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          // Only the first selected guid is resolved into an image, and FirstOrDefault passes null
          // when nothing is selected.
          ZenvaLix.Content.Content image = ImageService.GetImage(mediaGuidValues.FirstOrDefault());

          productValue.Selected = mediaGuidValues.Compact().ToArray();
          productValue.Url = image.Url;
          productValue.Name = image.Name;
          // The folder and file checks run after the image URL is set, so for those node types an
          // icon URL replaces the image's own URL.
          if (image.NodeType.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase))
          {
            productValue.Url = Constants.ImagePicker.FolderIconUrl;
          }
          if (image.NodeType.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase))
          {
            productValue.Url = Constants.ImagePicker.FileIconUrl;
          }
        }

        if (Constants.Editors.ContentEditors.Contains(property.Editor))
        {
          string[] linkedContent = property.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          // The content lookup is null-checked here, and when nothing is found Name and Url are
          // simply left unset.
          ZenvaLix.Content.Content content = ContentService.GetContent(linkedContent.FirstOrDefault());

          if (content != null)
          {
            productValue.Name = content.Name;
            productValue.Url = content.Url;
          }

          // Selected holds every linked id, although only the first one was used for Name and Url.
          productValue.Selected = linkedContent.Compact().ToArray();
        }

        if (Constants.Editors.BooleanEditor == property.Editor)
        {
          // The comparison is exact and case-sensitive, so only the string "True" gives true,
          // while "true" or an empty value gives false.
          productValue.Value = property.Value == "True";
        }
        else
        {
          productValue.Value = property.Value;
        }

        // For selector editors, the query's own Selected value replaces any array set by the media
        // or content branches.
        if (Constants.Editors.SelectorEditors.Contains(property.Editor))
        {
          productValue.Selected = property.Selected;
        }

        // Value is set on every sub-object, but Selected, Url and Name are present only when one
        // of the editor branches above set them.
        productDocument[property.Name] = productValue;
      }
    }
  }
}
