/*
 * Turns catalog entity data into dynamic objects for API responses. AddMeta attaches a Meta object
 * built from an entity's metadata, and AddProperties writes one ExpandoObject per dynamic property
 * into a dictionary-backed store. Image and content lookups go through services resolved from
 * ObjectFactory, and GetGuid passes a definition guid through unchanged when it can't be parsed.
 */
namespace ZenvaLix.SystemHttp.Mappers
{
  using Newtonsoft.Json.Linq;
  using System;
  using System.Dynamic;
  using System.Linq;
  using System.Collections.Generic;
  using ZenvaLix.Content;
  using ZenvaLix.Extensions;
  using ZenvaLix.Infrastructure;
  using ZenvaLix.Marketing.Models;

  public class EntityDataMapper
  {
    /// <summary>
    /// Resolved from ObjectFactory on every access; the mapper keeps no reference of its own.
    /// </summary>
    public IImageService ImageService
    {
      get { return ObjectFactory.Instance.Resolve<IImageService>(); }
    }
    
    public IContentService ContentService
    {
      get { return ObjectFactory.Instance.Resolve<IContentService>(); }
    }

    /// <summary>
    /// Used for mapping entity meta data retrieved via the API routes
    /// </summary>
    public object AddMeta(object entity, ZenvaLix.Catalog.Models.EntityMetaBase item, string entityType, string legacyUrl = null, string legacyParentUrl = null, int? childCount = null, string path = null)
    {
      ((dynamic)entity).Meta = new
      {
        Definition = new Definition
        {
          Guid = GetGuid(item.Definition.Guid),
          Name = item.Definition.Name
        },
        Guid = item.Guid,
        CreatedBy = item.CreatedBy,
        CreatedOn = item.CreatedOn,
        ModifiedBy = item.ModifiedBy,
        ModifiedOn = item.ModifiedOn,
        EntityType = entityType,
        LegacyUrl = legacyUrl,
        LegacyParentUrl = legacyParentUrl,
        ChildCount = childCount,
        Path = path
      };
      // Meta was set through dynamic binding, so the entity must accept a Meta assignment at
      // runtime or the binder throws before this return.
      return entity;
    }

    /// <summary>
    /// Api endpoints needs to return statically type = ExpandoObject 
    /// this is done to support ODATA and giving easier data access to properties with no knowledge of the definitions
    /// </summary>
    public virtual ExpandoObject AddProperties(object storeData, IEnumerable<ZenvaLix.Catalog.Models.DynamicPropertyBase> items)
    {
      // Properties are added through the dictionary view, so storeData must implement
      // IDictionary<string, object>, as an ExpandoObject does.
      var data = storeData as IDictionary<string, object>;
      
      foreach (var item in items)
      {
        dynamic property = new ExpandoObject();
        property.Guid = item.DefinitionFieldGuid;

        if (Constants.Editors.MediaEditors.Contains(item.Editor))
        {
          // Value holds comma-separated ids with empty entries dropped, so "12,,34" gives ["12",
          // "34"]; only the first id is looked up as the image, while Selected keeps all of them.
          var mediaIds = item.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          var image = ImageService.GetImage(mediaIds.FirstOrDefault());
          property.Selected = mediaIds.Compact().ToArray();
          property.Url = image.Url;
          property.Name = image.Name;
          property.NodeType = image.NodeType;
          // Folder and file nodes get a fixed icon in place of the image's own Url; other node
          // types keep the looked-up Url.
          if (image.NodeType.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase))
          {
            property.Url = Constants.ImagePicker.FolderIconUrl;
          }
          if (image.NodeType.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase))
          {
            property.Url = Constants.ImagePicker.FileIconUrl;
          }

        }

        if (Constants.Editors.ContentEditors.Contains(item.Editor) && !String.IsNullOrEmpty(item.Value))
        {
          var contentIds = item.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          var content = ContentService.GetContent(contentIds.FirstOrDefault());
          // When no content is found, Name and Url stay unset but Selected still lists the ids.
          if (content != null)
          {
            property.Name = content.Name;
            property.Url = content.Url;
          }
          property.Selected = contentIds.Compact().ToArray();
        }

        // a checkbox value needs explicit true saving as boolean
        if ("Boolean" == item.Editor)
        {
          // The comparison is exact and case-sensitive: only "True" becomes true, and "true" or
          // any other text becomes false.
          property.Value = item.Value == "True";
        }
        else
        {
          property.Value = item.Value;
        }

        // Runs after the media and content branches, so for an editor in more than one list this
        // Selected replaces the ids set above.
        if (Constants.Editors.SelectorEditors.Contains(item.Editor))
        {
          property.Selected = item.Selected;
        }

        // Keyed by item name, so a later item with the same name replaces the earlier one.
        data[item.Name] = property;
      }

      return data as ExpandoObject;
    }

    private object GetGuid(object definitionGuid)
    {
      try
      {
        // A string guid is parsed; unparsable text such as "abc" and non-string values such as
        // null or an existing Guid fail here and come back unchanged.
        return new Guid(definitionGuid as string ?? String.Empty);
      }
      catch (Exception)
      {
        return definitionGuid;
      }
    }
  }
}
