/*
 * Converts an entity definitions query result into editor metadata: one dictionary per definition,
 * in the order of the query items, keyed by field name. Each dictionary starts with a required
 * "Definition" entry that uses a DefinitionPicker editor and carries the definition's guid, then
 * gets one mapped DefinitionField per definition field. The per-definition and per-field steps are
 * protected virtual, so a subclass can change either without rewriting the loop.
 */
namespace ZenvaLix.SystemHttp.Mappers
{
    using System.Collections.Generic;
    using System.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.SystemHttp.Models;

    public class EntityMetaMapper
    {
        /// <summary>
        /// Used for mapping definitions and their definition fields 
        /// to our definition_dto
        /// </summary>
        public virtual IList<Dictionary<string, DefinitionField>> MapDefinitions(EntityDefinitionsAndDefinitionFieldsQueryResult definitions)
        {
            var result = new List<Dictionary<string, DefinitionField>>();
            foreach (var def in definitions.Items)
            {
                result.Add(MapDefinition(def, result));
            }

            return result;
        }

        protected virtual Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {

            // The picker entry is labelled "Definition", has the placeholder "Select definition"
            // and is always marked required, whatever the definition's own fields say.
            var map = new Dictionary<string, DefinitionField>()
            {
                {
                    "Definition",
                    new DefinitionField()
                    {
                        Guid = definition.DefinitionGuid,
                        Label = "Definition",
                        Placeholder = "Select definition",
                        Validation = new Validation { Required = true },
                        Editor = "DefinitionPicker"
                    }
                }
            };

            foreach (var field in definition.DefinitionFields)
            {
                var mappedDefinitionField = MapDefinitionField(field);
                // Uses the indexer, not Add, so a repeated field name, or a field named
                // "Definition", replaces the earlier entry instead of throwing.
                map[field.Name] = mappedDefinitionField;
            }

            return map;
        }

        protected virtual DefinitionField MapDefinitionField(EntityDefinitionsAndDefinitionFieldsQueryResult.DefinitionField definitionField)
        {
            // Required and ValidationExpression are grouped into one Validation object; the other
            // values are assigned directly.
            var mappedDefinitionField = new DefinitionField()
            {
                Editor = definitionField.Editor,
                Label = definitionField.Label,
                Multilingual = definitionField.Multilingual,
                Description = definitionField.Description,
                Validation = new Validation()
                {
                    Required = definitionField.Required,
                    Regex = definitionField.ValidationExpression
                },
                Guid = definitionField.DefinitionFieldGuid                
            };

            // Options is never left null: a field without options gets an empty list, and each
            // mapped option keeps only its Guid and Label.
            if (definitionField.Options.Any())
            {
                mappedDefinitionField.Options = definitionField.Options.Select(x => 
                                                    new Option
                                                    {
                                                        Guid = x.Guid, 
                                                        Label = x.Label
                                                    })
                                                    .ToList();
            }
            else
            {
                mappedDefinitionField.Options = new List<Option>();
            }

            return mappedDefinitionField;
        }
    }
}
