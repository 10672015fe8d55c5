/*
 * Shapes stored entities into dynamic objects for HTTP responses. AddMeta attaches a Meta object
 * with definition, audit fields, entity type and optional legacy URLs and child count.
 * AddProperties adds one entry per dynamic property, keyed by the property's name, resolving media
 * and content references through services fetched from ObjectFactory on each access.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.Extensions;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Mappers
{
    public class EntityDataMapper
    {
        public IImageService ImageService => ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IImageService>();
        public IContentService ContentService => ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IContentService>();

        /// <summary>
        /// Replaces any existing Meta on entity and returns the same object so calls can be
        /// chained; unpassed optional arguments appear in Meta as null.
        /// </summary>
        public dynamic AddMeta(dynamic entity, EntityMetaBase item, string entityType, string legacyUrl = null, string legacyParentUrl = null, int? childCount = null)
        {
            entity.Meta = new
            {
                Definition = new Definition { Guid = item.Definition.Guid, Name = item.Definition.Name },
                item.Guid,
                item.CreatedBy,
                item.CreatedOn,
                item.ModifiedBy,
                item.ModifiedOn,
                Type = entityType,
                legacyUrl = legacyUrl,
                legacyParentUrl = legacyParentUrl,
                childCount = childCount
            };

            return entity;
        }

        /// <summary>
        /// storeData must implement IDictionary&lt;string, object&gt;; the returned value is that
        /// same object when it is an ExpandoObject, otherwise null. A later item with an
        /// already-used Name overwrites the earlier entry.
        /// </summary>
        public virtual ExpandoObject AddProperties(dynamic storeData, IEnumerable<DynamicPropertyBase> items)
        {
            var data = storeData as IDictionary<string, object>;
            foreach (var item in items)
            {
                dynamic property = new ExpandoObject();
                property.Guid = item.DefinitionFieldGuid;
                {
                    if (Constants.Editors.MediaEditors.Contains(item.Editor))
                    {
                        // For a value "12,34", only "12" is looked up for Url, Name and NodeType,
                        // while Selected keeps both ids.
                        var userIds = item.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        var media = ImageService.GetImage(userIds.FirstOrDefault());
                        property.Selected = userIds.Compact().ToArray();
                        property.Url = media.Url;
                        property.Name = media.Name;
                        property.NodeType = media.NodeType;
                        // Folder and file nodes show a generic icon instead of their own URL,
                        // replacing the Url set above.
                        if (media.NodeType.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase))
                        {
                            property.Url = Constants.ImagePicker.FolderIconUrl;
                        }

                        if (media.NodeType.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase))
                        {
                            property.Url = Constants.ImagePicker.FileIconUrl;
                        }
                    }

                    // Unlike the media branch, content lookup is skipped for an empty value; a
                    // missing content item leaves Name and Url unset but still fills Selected.
                    if (Constants.Editors.ContentEditors.Contains(item.Editor) && !string.IsNullOrEmpty(item.Value))
                    {
                        var contentIds = item.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        var content = ContentService.GetContent(contentIds.FirstOrDefault());
                        if (content != null)
                        {
                            property.Name = content.Name;
                            property.Url = content.Url;
                        }
                        property.Selected = contentIds.Compact().ToArray();
                    }

                    if (Constants.Editors.BooleanEditor == item.Editor)
                    {
                        // The comparison is case-sensitive, so "true" or "TRUE" yields false.
                        property.Value = item.Value == "True";
                    }
                    else
                    {
                        property.Value = item.Value;
                    }

                    // Runs after the media and content branches, so for an editor in several lists
                    // item.Selected wins.
                    if (Constants.Editors.SelectorEditors.Contains(item.Editor))
                    {
                        property.Selected = item.Selected;
                    }

                    data[item.Name] = property;
                }
            }

            return data as ExpandoObject;
        }
    }
}
