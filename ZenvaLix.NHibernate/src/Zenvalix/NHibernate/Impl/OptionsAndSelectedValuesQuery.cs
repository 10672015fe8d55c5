/*
 * Works out which options a property editor offers and which of them the stored value selects.
 * Execute splits the stored value on pipes and sends each editor to one of five builders. The
 * enum, definition and definition-type builders query a list of options and turn the stored names
 * or values into Guids for Selected. The media and content builders ignore that split, re-split
 * the raw value on commas and look up only the first id through ImageService or ContentService to
 * fill the preview name and URL. An editor outside every group gets null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Api;
using ZenvaLix.Api.Security;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Runtime;

namespace ZenvaLix.NHibernate.Impl
{
    public class OptionsAndSelectedValuesQuery :
        NHibernateQueryBase<OptionsAndSelectedValuesQueryArgs,OptionsAndSelectedValuesQueryResult> 
    {
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }

        [Mandatory]
        public IImageService ImageService { get; set; }

        [Mandatory]
        public IContentService ContentService { get; set; }

        [Mandatory]
        public IPathService PathService { get; set; }

        /// <summary>
        /// For example, "Red|Blue" gives ["Red", "Blue"], and "Red||Blue" keeps an empty middle
        /// entry, which matches no option.
        /// </summary>
        public override OptionsAndSelectedValuesQueryResult Execute(OptionsAndSelectedValuesQueryArgs args)
        {
            // Stored multi-select values are pipe-separated. A null value means nothing is
            // selected.
            var selectedValues = args.Value == null ? new string[0] : args.Value.ToString().Split('|');

            // Editors are matched in this order and the first match wins. An editor that matches
            // none returns null, which callers must handle.
            if (IsSelectorEditor(args.Editor))
            {
                // Only the enum builder receives the whole args, because it needs DataTypeGuid to
                // decide whose values to list.
                return QueryEnumOptions(args, selectedValues);
            }

            if (args.Editor == Constants.Editors.DefinitionPickerEditor)
            {
                return QueryDataTypeOptions(selectedValues);
            }

            if (args.Editor == Constants.Editors.DefinitionTypePickerEditor)
            {
                return QueryDefinitionTypesOptions(selectedValues);
            }

            if (Constants.Editors.MediaEditors.Contains(args.Editor))
            {
                // The pipe-split selectedValues is not passed to the media and content builders,
                // which split args.Value on commas instead.
                return EnrichSelectedMedia(args);
            }

            if (Constants.Editors.ContentEditors.Contains(args.Editor))
            {
                return EnrichSelectedContent(args);
            }

            return null;
        }

        /// <summary>
        /// For example, "img1,img2" yields Selected ["img1", "img2"], with Name and Url taken from
        /// img1 alone.
        /// </summary>
        OptionsAndSelectedValuesQueryResult EnrichSelectedMedia(OptionsAndSelectedValuesQueryArgs args)
        {
            // Media and content values are comma-separated instead, and only the first entry is
            // looked up for Name and Url.
            if (string.IsNullOrWhiteSpace(args.Value))
            {
                return new OptionsAndSelectedValuesQueryResult
                {
                    Options = new List<OptionsAndSelectedValuesQueryResult.Option>(),
                    Selected = new string[] { }
                };
            }

            // Compact is applied so an input such as "a,,b" does not yield an empty first id.
            var selectedValues = args.Value.Split(',').Compact().ToArray();
            // A value that is not blank but holds only commas leaves nothing after Compact, so
            // FirstOrDefault passes null to GetImage.
            var media = ImageService.GetImage(selectedValues.FirstOrDefault());

            // Options stays empty for media, and only Selected and the preview fields carry data.
            var result = new OptionsAndSelectedValuesQueryResult
            {
                Options = new List<OptionsAndSelectedValuesQueryResult.Option>(),
                Selected = selectedValues,
                Url = media.Url,
                Name = media.Name
            };

            // Folders and files show a fixed icon instead of the stored URL. Any other node type
            // keeps media.Url. NodeType must not be null here.
            if (media.NodeType.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase))
            {
                result.Url = Constants.ImagePicker.FolderIconUrl;

                return result;
            }

            if (media.NodeType.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase))
            {                
                result.Url = Constants.ImagePicker.FileIconUrl;

                return result;
            }
            
            return result;
        }

        OptionsAndSelectedValuesQueryResult EnrichSelectedContent(OptionsAndSelectedValuesQueryArgs args)
        {
            if (string.IsNullOrWhiteSpace(args.Value))
            {
                return new OptionsAndSelectedValuesQueryResult
                       {
                           Options = new List<OptionsAndSelectedValuesQueryResult.Option>(),
                           Selected = new string[] { }
                       };
            }

            var selectedValues = args.Value.Split(',').Compact().ToArray();
            // As with media, only the first id is looked up. Here NodeType comes from the content
            // item, and Url is left null.
            var content = ContentService.GetContent(selectedValues.FirstOrDefault());

            return new OptionsAndSelectedValuesQueryResult
            {
                Options = new List<OptionsAndSelectedValuesQueryResult.Option>(),
                Selected = selectedValues,
                Url = null,
                Name = content.Name,
                NodeType = content.NodeType
            };
        }

        /// <summary>
        /// Selected is built from options rather than from selectedValues, so it follows SortOrder
        /// and not the stored order. Stored names with no matching definition are dropped, and a
        /// name shared by several definitions yields each of their Guids.
        /// </summary>
        protected virtual OptionsAndSelectedValuesQueryResult QueryDefinitionTypesOptions(string[] selectedValues)
        {
            // Only definitions of the data-type definition type are listed, in SortOrder order.
            var options = Definition.Find(x => x.DefinitionType.DefinitionTypeId == Constants.Definitions.DataTypeDefinitionTypeId).OrderBy(x => x.SortOrder).Select(x => new OptionsAndSelectedValuesQueryResult.Option
                          {
                              LocalizedValue = x.Name,
                              Value = x.Name,
                              Guid = x.Guid
                          });

            // For example, a stored "A|Missing" gives only the Guid of definition A.
            return new OptionsAndSelectedValuesQueryResult
            {
                Options = options.ToList(),
                Selected = options.Where(x => selectedValues.Contains(x.Value))
                                     .Select(x => x.Guid.ToString())
                                     .ToArray()
            };
        }

        /// <summary>
        /// The list is sorted by TypeName, but options are shown and matched by Name, so the sort
        /// key and the compared field are different.
        /// </summary>
        protected virtual OptionsAndSelectedValuesQueryResult QueryDataTypeOptions(string[] selectedValues)
        {
            // ToList runs the cached database query once, and the projection after it is done in
            // memory.
            var options = DataType.All().OrderBy(dt => dt.TypeName).WithOptions(x => x.SetCacheable(true)).ToList()
                                     .Select(x => new OptionsAndSelectedValuesQueryResult.Option
                                     {
                                         LocalizedValue = x.Name,
                                         Value = x.Name,
                                         Guid = x.Guid
                                     });

            // Because options is now an in-memory projection, each enumeration builds new Option
            // objects without querying the database again.
            return new OptionsAndSelectedValuesQueryResult
            {
                Options = options.ToList(),
                Selected = options.Where(x => selectedValues.Contains(x.Value))
                                     .Select(x => x.Guid.ToString())
                                     .ToArray()
            };
        }

        /// <summary>
        /// Selection matches the enum's stored Value, not its localized label. A stored "Red"
        /// therefore stays selected in every culture, even though the label changes.
        /// </summary>
        protected virtual OptionsAndSelectedValuesQueryResult QueryEnumOptions(OptionsAndSelectedValuesQueryArgs args, string[] selectedValues)
        {
            // The filter on DataTypeGuid limits the list to the values of a single data type. No
            // ordering is applied, so options come back in whatever order the database returns
            // them.
            var options = SessionProvider.GetSession()
            .Query<DataTypeEnum>()
            .WithOptions(x => x.SetCacheable(true))
            .Where(x => x.DataType.Guid == args.DataTypeGuid)
            .Select(x => new OptionsAndSelectedValuesQueryResult.Option
                {
                    LocalizedValue = x.DataTypeEnumDescriptions.Where(description => description.DataTypeEnum.DataTypeEnumId == x.DataTypeEnumId && description.CultureCode == LocalizationContext.CurrentCultureCode).Select(y => y.DisplayName).FirstOrDefault() ?? x.Value,
                    Value = x.Value,
                    Guid = x.Guid
                });


            // Options is enumerated twice, so the query runs twice. Selected Guids are lowercased
            // here, unlike the other lists.
            var result = new OptionsAndSelectedValuesQueryResult
                   {
                       Options = options.ToList(),
                       Selected = options.Where(x => selectedValues.Contains(x.Value))
                                         .Select(x => x.Guid.ToString().ToLower())
                                         .ToArray()
                   };

            return result;
        }


        /// <summary>
        /// Virtual so that subclasses can widen the set of editors handled as enum selectors.
        /// </summary>
        protected virtual bool IsSelectorEditor(string editor)
        {
            return Constants.Editors.SelectorEditors.Contains(editor);
        }

    }
}
