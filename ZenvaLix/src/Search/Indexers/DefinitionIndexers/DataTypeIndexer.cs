/*
 * Converts data type entities into definition documents and saves or deletes them through the
 * document repository. The single-item Index and Deindex wrap their argument in a one-element list
 * and call the batch overloads. The batch Index builds one document per data type from its enum
 * pre-values, its invariant properties, its properties for each language the language service
 * returns, and its definition reference. It then writes them all with a single SaveMany. Deindex
 * removes documents by ids made from "datatypes/" and each Guid.
 */
namespace ZenvaLix.Search.Indexers.DefinitionIndexers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ZenvaLix.Documents.Definitions;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure.Globalization;

    using DataType = ZenvaLix.EntitiesV2.DataType;

    public class DataTypeIndexer : IIndexer<DataType>, IDeindexer<DataType>, IIndexer<IEnumerable<DataType>>, IDeindexer<IEnumerable<DataType>>
    {
        private readonly IRepository _ravenDbRepository;
        private readonly ILanguageService _languageService;

        public DataTypeIndexer(IRepository ravenDbRepository, ILanguageService languageService)
        {
            _ravenDbRepository = ravenDbRepository;
            _languageService = languageService;
        }

        public void Index(DataType subjects)
        {
            Index(new List<DataType> { subjects });
        }

        public void Deindex(DataType subjects)
        {
            Deindex(new List<DataType> { subjects });
        }

        public void Index(IEnumerable<DataType> subjects)
        {
            var datatypes = new List<ZenvaLix.Documents.Definitions.DataType>();
            foreach (var datatype in subjects)
            {
                // The document id is the entity's Guid, the same Guid Deindex prefixes with
                // "datatypes/" to build its ids.
                var datatypeDocument = new ZenvaLix.Documents.Definitions.DataType
                {
                    Id = datatype.Guid,
                    Name = datatype.Name,
                    DefinitionName = datatype.DefinitionName,
                };

                foreach (var enumeration in datatype.DataTypeEnums)
                {
                    var preValue = new PreValue
                    {
                        Name = enumeration.Name,
                        Value = enumeration.Value
                    };

                    // Each culture's description adds two entries, DisplayName and Description,
                    // under that culture code on the pre-value.
                    foreach (var description in enumeration.DataTypeEnumDescriptions)
                    {
                        preValue.Properties.AddProperty(description.CultureCode, "DisplayName", description.DisplayName);
                        preValue.Properties.AddProperty(description.CultureCode, "Description", description.Description);
                    }

                    datatypeDocument.PreValues.Add(preValue);
                }

                var dataTypeProperties = datatype.GetProperties();
                foreach (var property in dataTypeProperties)
                {
                    // Invariant properties are stored at the top level, keyed by their definition
                    // field name.
                    datatypeDocument.Properties.AddProperty(property.GetDefinitionField().Name, property.GetValue());
                }

                foreach (var lang in _languageService.GetAllLanguages())
                {
                    // Per-culture properties go under the culture code, so the same field name can
                    // appear once per language beside its invariant value.
                    var langSpecificProperties = datatype.GetProperties(lang.CultureCode);

                    foreach (var property in langSpecificProperties)
                    {
                        datatypeDocument.Properties.AddProperty(lang.CultureCode, property.GetDefinitionField().Name, property.GetValue());
                    }

                }

                // When the data type has no definition, the Definition field is left at its
                // default.
                if (datatype.Definition != null)
                {
                    datatypeDocument.Definition = "definitions/" + datatype.Definition.Guid;
                }

                datatypes.Add(datatypeDocument);
            }

            // Saving happens once, after the loop, so an exception while mapping any data type
            // means none of the batch is saved.
            _ravenDbRepository.SaveMany(datatypes);
        }

        public void Deindex(IEnumerable<DataType> subjects)
        {
            // ToList builds the whole id list before Delete runs; an empty input gives an empty
            // list.
            var ids = subjects.Select(x => "datatypes/" + x.Guid).ToList();
            _ravenDbRepository.Delete<DataType>(ids);
        }
    }
}
