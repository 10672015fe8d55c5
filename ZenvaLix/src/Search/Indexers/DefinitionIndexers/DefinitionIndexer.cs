/*
 * Turns definitions into search documents and keeps the document store in step with them. Index
 * builds one Definition document per subject, with parent references and fields in sort order with
 * their metadata. For definitions that are also dynamic entities, it adds their own definition
 * reference and property values. It then saves the whole batch with one SaveMany call. Deindex
 * derives "definitions/{Guid}" ids and deletes them in one call. The single-item overloads wrap
 * the subject in a one-element list and reuse the batch methods.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Documents;
using ZenvaLix.Documents.Definitions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure.Globalization;
using Field = ZenvaLix.Documents.Definitions.Field;
using Definition = ZenvaLix.Documents.Definitions.Definition;

namespace ZenvaLix.Search.Indexers.DefinitionIndexers
{
    public class DefinitionIndexer : IIndexer<IDefinition>,
                                     IDeindexer<IDefinition>,
                                     IIndexer<IEnumerable<IDefinition>>,
                                     IDeindexer<IEnumerable<IDefinition>>
    {
        private readonly IRepository _ravenDbRepository;
        /// <summary>
        /// Supplies the languages whose culture-specific property values are indexed.
        /// </summary>
        private readonly ILanguageService _languageService;

        public DefinitionIndexer(IRepository ravenDbRepository,
                                 ILanguageService languageService)
        {
            _ravenDbRepository = ravenDbRepository;
            _languageService = languageService;
        }

        public void Index(IDefinition subject)
        {
            Index(new List<IDefinition> {subject});
        }

        public void Deindex(IDefinition subjects)
        {
            Deindex(new List<IDefinition>() {subjects});
        }

        public void Index(IEnumerable<IDefinition> subject)
        {
            var documents = new List<Definition>();

            foreach (var definition in subject)
            {
                // Parents are stored as "definitions/{Guid}" references, the same form Deindex
                // deletes by.
                var doc = new Definition
                {
                    Id = definition.Guid, 
                    Name = definition.Name,
                    ParentDefinitions =
                        definition.GetParentDefinitions()
                        .Select(x => $"definitions/{x.Guid}")
                        .ToList()
                };

                // OrderBy is stable, so fields with equal SortOrder keep the order
                // GetDefinitionFields returned.
                foreach (var field in definition.GetDefinitionFields().OrderBy(x => x.SortOrder))
                {
                    // DataTypeId references the data type document as "datatypes/{Guid}";
                    // field.DataType must not be null.
                    var doField = new Field
                    {
                        Multilingual = field.Multilingual,
                        Name = field.Name,
                        RenderInEditor = field.RenderInEditor,
                        SortOrder = field.SortOrder,
                        DataTypeId = $"datatypes/{field.DataType.Guid}"
                    };

                    // Null for field types other than DefinitionField and ProductDefinitionField.
                    doField.Properties = GetMetaData(field);
                    doc.Fields.Add(doField);
                }

                // Only definitions that are also IDynamicEntity carry their own definition and
                // property values into the document.
                var dynamicEntity = definition as IDynamicEntity;

                if (dynamicEntity != null)
                {
                    // The Defintion reference is left unset when the entity has no definition of
                    // its own.
                    if(dynamicEntity.GetDefinition() != null)
                    {
                        doc.Defintion = $"definitions/{dynamicEntity.GetDefinition().Guid}";
                    }

                    // Culture-neutral values go in first, keyed by field name.
                    foreach (var property in dynamicEntity.GetProperties())
                    {
                        doc.Properties.AddProperty(property.GetDefinitionField().Name, property.GetValue());
                    }

                    // Then each language adds its culture-specific values under its culture code,
                    // so a field can appear once as neutral and once per language.
                    foreach (var language in _languageService.GetAllLanguages())
                    {
                        foreach (var property in dynamicEntity.GetProperties(language.CultureCode))
                        {
                            doc.Properties.AddProperty(language.CultureCode, property.GetDefinitionField().Name, property.GetValue());
                        }
                    }
                }

                documents.Add(doc);
            }

            // One batch call covers all subjects; an empty input still calls SaveMany with an
            // empty list.
            _ravenDbRepository.SaveMany(documents);
        }

        /// <summary>
        /// Chooses the overload by runtime type; DefinitionField is tested first.
        /// </summary>
        private PropertyList GetMetaData(IDefinitionField field)
        {
            if (field  is DefinitionField)
                return GetMetaData((DefinitionField) field);
            
            if (field  is ProductDefinitionField)
                return GetMetaData((ProductDefinitionField) field);

            return null;
        }

        /// <summary>
        /// For each description, adds DisplayName and Description under its culture code;
        /// whitespace-only descriptions are stored as null. Facet is always false for this field
        /// type.
        /// </summary>
        private PropertyList GetMetaData(DefinitionField field)
        {
            var propertyList = new PropertyList();
            
            foreach (var definitionFieldDescription in field.DefinitionFieldDescriptions)
            {
                propertyList.AddProperty(definitionFieldDescription.CultureCode, "DisplayName", 
                    definitionFieldDescription.DisplayName);

                propertyList.AddProperty(definitionFieldDescription.CultureCode, "Description",
                    string.IsNullOrWhiteSpace(definitionFieldDescription.Description)
                        ? null
                        : definitionFieldDescription.Description);
            }

            propertyList.AddProperty("DisplayOnWebsite", field.DisplayOnSite);
            propertyList.AddProperty("Facet", false);
            
            return propertyList;
        }
        
        /// <summary>
        /// Same culture-keyed texts as the DefinitionField version, plus IsVariantProperty and the
        /// field's own Facet flag.
        /// </summary>
        private PropertyList GetMetaData(ProductDefinitionField field)
        {
            var propertyList = new PropertyList();
            
            foreach (var definitionFieldDescription in field.ProductDefinitionFieldDescriptions)
            {
                propertyList.AddProperty(definitionFieldDescription.CultureCode, "DisplayName", 
                    definitionFieldDescription.DisplayName);
                
                propertyList.AddProperty(definitionFieldDescription.CultureCode, "Description",
                    string.IsNullOrWhiteSpace(definitionFieldDescription.Description) 
                        ? null 
                        : definitionFieldDescription.Description);
            }
            
            propertyList.AddProperty("DisplayOnWebsite", field.DisplayOnSite);
            propertyList.AddProperty("IsVariantProperty", field.IsVariantProperty);
            propertyList.AddProperty("Facet", field.Facet);
            
            return propertyList;
        }

        /// <summary>
        /// Builds document ids from each subject's Guid and deletes them in one call.
        /// </summary>
        public void Deindex(IEnumerable<IDefinition> subjects)
        {
            // ToList evaluates the subjects once before the single Delete call; an empty input
            // gives an empty id list.
            var idsToDelete = subjects.Select(x => $"definitions/{x.Guid}").ToList();
            _ravenDbRepository.Delete<Definition>(idsToDelete);
        }
    }
}
