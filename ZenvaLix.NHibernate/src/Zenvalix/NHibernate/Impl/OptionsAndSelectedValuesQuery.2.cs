/*
 * Builds the option list and selected values for a property editor, choosing the data source by
 * the editor name in the args. The pipe-separated Value is split into selected entries. Selector
 * editors read enum rows for one data type. The definition picker reads data types, and the
 * definition type picker reads definitions. Media and content editors look up only the first
 * selected id to fill preview fields. For option-backed editors, Selected holds the Guids of the
 * options whose Value matches a selected entry, and an editor matching no branch gets null.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.NHibernate.Impl {
    public class OptionsAndSelectedValuesQuery : NHibernateQueryBase<
        OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult>{

        /// <summary>
        /// Supplies the culture code that QueryEnumOptions uses to pick a localized display name
        /// for each enum value.
        /// </summary>
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }
        [Mandatory]
        public IImageService ImageService { get; set; }
        [Mandatory]
        public IContentService ContentService { get; set; }
        public override OptionsAndSelectedValuesQueryResult Execute(OptionsAndSelectedValuesQueryArgs args){

            // A null Value gives an empty array, so no option is marked selected; "a|b" gives
            // ["a","b"], while an empty string gives one empty entry that matches only an option
            // whose Value is empty.
            var selectedValues = args.Value == null ? new string[] { } : args.Value.Split(new char[] { '|' });
            // Branches are tested in this order and the first match wins, so an editor listed in
            // several editor lists is handled by the earliest branch.
            if (IsSelectorEditor(args.Editor)){
                return QueryEnumOptions(args,selectedValues);
            }
            if (args.Editor == Constants.Editors.DefinitionPickerEditor){
                return QueryDataTypeOptions(selectedValues);
            }
            if (args.Editor == Constants.Editors.DefinitionTypePickerEditor){
                return QueryDefinitionTypesOptions(selectedValues);
            }
            if (Constants.Editors.MediaEditors.Contains(args.Editor)){
                return EnrichSelectedMedia(args);
            }
            if (Constants.Editors.ContentEditors.Contains(args.Editor)){
                return EnrichSelectedContent(args);
            }
            // Unrecognized editors yield null rather than an empty result.
            return null;
        }

        /// <summary>
        /// A blank or whitespace Value returns empty options and selection without calling
        /// ImageService.
        /// </summary>
        private OptionsAndSelectedValuesQueryResult EnrichSelectedMedia(OptionsAndSelectedValuesQueryArgs args){
            if (string.IsNullOrWhiteSpace(args.Value)){
                return new OptionsAndSelectedValuesQueryResult{
                    Options = new List<OptionsAndSelectedValuesQueryResult.Option>(),
                    Selected = new string[]{}
                };
            }
            var selected = args.Value.Split(new char[]{'|'}).Compact().ToArray();
            // Only the first selected id drives the preview, even when several ids were selected.
            var mediaItem = ImageService.GetImage(selected.FirstOrDefault());
            return new OptionsAndSelectedValuesQueryResult{
                Options = new List<OptionsAndSelectedValuesQueryResult.Option>(),
                Selected = selected,
                PreviewMediaUrl = mediaItem.Url,
                PreviewMediaName = mediaItem.Name
            };
        }

        /// <summary>
        /// Mirrors the media path, but the preview comes from ContentService, so only a name is
        /// filled and PreviewMediaUrl stays null.
        /// </summary>
        private OptionsAndSelectedValuesQueryResult EnrichSelectedContent(OptionsAndSelectedValuesQueryArgs args) {
            if (string.IsNullOrWhiteSpace(args.Value)) {
                return new OptionsAndSelectedValuesQueryResult {
                    Options = new List<OptionsAndSelectedValuesQueryResult.Option>(),
                    Selected = new string[] { }
                };
            }
            var selected = args.Value.Split(new char[] {'|'}).Compact().ToArray();
            var contentItem = ContentService.GetContent(selected.FirstOrDefault());
            return new OptionsAndSelectedValuesQueryResult {
                Options = new List<OptionsAndSelectedValuesQueryResult.Option>(),
                Selected = selected,
                PreviewMediaUrl = null,
                PreviewMediaName = contentItem.Name
            };
        }

        /// <summary>
        /// Lists definitions whose definition type is named as the DataType constant, ordered by
        /// SortOrder, with Name used as both the display text and the value.
        /// </summary>
        protected virtual OptionsAndSelectedValuesQueryResult QueryDefinitionTypesOptions(string[] selectedValues){

            var options =
                Definition.Find(x => x.DefinitionType.Name == Constants.Definitions.DefinitionTypes.DataType)
                        .OrderBy(x => x.SortOrder).Select(x => new OptionsAndSelectedValuesQueryResult.Option
                    {
                        LocalizedValue = x.Name,
                        Value = x.Name,
                        Guid = x.Guid
                    });

            // Options and Selected each enumerate options separately; a selected entry "Text"
            // matches the option whose Value is "Text", and that option's Guid string is returned.
            return new OptionsAndSelectedValuesQueryResult
            {
                Options = options.ToList(),
                Selected = options.Where(x => selectedValues.Contains(x.Value)).Select(x => x.Guid.ToString()).ToArray()
            };
        }

        /// <summary>
        /// The cacheable query is materialized by ToList, so the projection below runs in memory;
        /// rows are sorted by TypeName, but the values come from Name.
        /// </summary>
        protected virtual OptionsAndSelectedValuesQueryResult QueryDataTypeOptions(string[] selectedValues){
            var options = DataType.All()
                .OrderBy(dt => dt.TypeName)
                .WithOptions(x => {
                    x.SetCacheable(true);
                })
                .ToList()
                .Select(x => new OptionsAndSelectedValuesQueryResult.Option
                {
                    LocalizedValue = x.Name,
                    Value = x.Name,
                    Guid = x.Guid
                });

            return new OptionsAndSelectedValuesQueryResult
            {
                Options = options.ToList(),
                Selected = options.Where(x => selectedValues.Contains(x.Value)).Select(x => x.Guid.ToString()).ToArray()
            };
        }

        /// <summary>
        /// Returns the enum rows of the data type given by args.DataTypeGuid; each label is the
        /// display name for the current culture, falling back to the raw Value when no description
        /// exists for that culture.
        /// </summary>
        protected virtual OptionsAndSelectedValuesQueryResult QueryEnumOptions(OptionsAndSelectedValuesQueryArgs args, string[] selectedValues){
            var options = SessionProvider.GetSession().Query<DataTypeEnum>().WithOptions(x => {
                x.SetCacheable(true);
            }).Where(x => x.DataType.Guid == args.DataTypeGuid)
                        .Select(x => new OptionsAndSelectedValuesQueryResult.Option
                    {
                        LocalizedValue = x.DataTypeEnumDescriptions.Where(description =>
                                description.DataTypeEnum.DataTypeEnumId == x.DataTypeEnumId && description.CultureCode == LocalizationContext.CurrentCultureCode)
                                .Select(y => y.DisplayName).FirstOrDefault() ?? x.Value,
                        Value = x.Value,
                        Guid = x.Guid
                    });

            // The query is not materialized, so Options and Selected each run it; unlike the other
            // branches, Selected returns the Guids lowercased.
            return new OptionsAndSelectedValuesQueryResult
            {
                Options = options.ToList(),
                Selected = options.Where(x => selectedValues.Contains(x.Value)).Select(x => x.Guid.ToString().ToLower()).ToArray()
            };
        }

        /// <summary>
        /// Virtual, so a subclass can change which editors take the enum-option path.
        /// </summary>
        protected virtual bool IsSelectorEditor(string editor){
            return Constants.Editors.SelectorEditors.Contains(editor);
        }
    }
}
