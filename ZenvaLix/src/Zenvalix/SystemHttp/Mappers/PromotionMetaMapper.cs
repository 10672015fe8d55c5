/*
 * Extends the shared entity field definitions with the fixed set of fields an editor shows for a
 * promotion. MapDefinition first lets the base mapper build its dictionary, then writes one
 * DefinitionField per promotion property into it by key, and returns that same dictionary. Entries
 * set here therefore win over any base entry with the same key. Each field carries a fixed Guid,
 * written inline or read from the promotion field ids in Constants.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Mappers
{
    public class PromotionMetaMapper: EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            // The base call comes first so the indexer assignments below overwrite its entries for
            // the same keys and add the rest; the result list is only passed through to the base.
            var inheritedFields = base.MapDefinition(definition, result);
            // Name is required text; Guid.Parse throws FormatException on a string that is not a
            // valid Guid, and this applies to the Constants values used further down too.
            inheritedFields["Name"] = new DefinitionField
            {
                Editor = "ShortText",
                Label = "Name",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse("4E537C85-0EF1-43C6-ACAF-EE3B379DE669")
            };
            // The four audit fields set neither Required nor Multilingual, leaving both at
            // whatever Validation and DefinitionField default to; the By fields use ShortText and
            // the On fields use the DateTime editor.
            inheritedFields["CreatedBy"] = new DefinitionField
            {
                Label = "Created By",
                Placeholder = "Created By",
                Validation = new Validation(),
                Guid = new Guid("CC0DF340-E50F-4609-A2C7-109682E65364"),
                Editor = "ShortText"
            };

            inheritedFields["ModifiedBy"] = new DefinitionField
            {
                Label = "Modified By",
                Placeholder = "Modified By",
                Validation = new Validation(),
                Guid = new Guid("486EBD11-2B30-421D-871C-CC35C72674C2"),
                Editor = "ShortText"
            };

            inheritedFields["CreatedOn"] = new DefinitionField
            {
                Label = "Created On",
                Placeholder = "Created On",
                Validation = new Validation(),
                Guid = new Guid("A0221C7E-6B93-46BB-813E-749AFB3D0012"),
                Editor = "DateTime"
            };

            inheritedFields["ModifiedOn"] = new DefinitionField
            {
                Label = "Modified On",
                Placeholder = "Modified On",
                Validation = new Validation(),
                Guid = new Guid("783E165B-9086-4597-ABE8-97CD3C19729F"),
                Editor = "DateTime"
            };

            // The Enabled key is shown to editors under the label Published.
            inheritedFields["Enabled"] = new DefinitionField
            {
                Editor = "Boolean",
                Label = "Published",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse("0F03F64F-4DA6-4F93-935A-2B765D7E2EE8")
            };

            // Priority is edited as short text and is the only field in this method with Required
            // explicitly set to false.
            inheritedFields["Priority"] = new DefinitionField
            {
                Editor = "ShortText",
                Label = "Priority",
                Multilingual = false,
                Validation = new Validation { Required = false },
                Guid = Guid.Parse(Constants.FieldIds.Promotion.Priority)
            };
            
            inheritedFields["AllowNextCampaignItems"] = new DefinitionField
            {
                Editor = "Boolean",
                Label = "Allow following promotions to be combined with this one",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse(Constants.FieldIds.Promotion.AllowNextCampaignItems)
            };

            // A radio choice between two options identified by fixed Guid strings: the all-ones
            // Guid is labelled as meeting at least one criterion, and the other option is labelled
            // as meeting all criteria.
            inheritedFields["AnyTargetAppliesAwards"] = new DefinitionField
            {                
                Editor = "EnumRadioSelect",
                Label = "Customers must meet:",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse(Constants.FieldIds.Promotion.AnyTargetAppliesAwards),
                Options = new List<Option>()
                {
                    new Option() { Guid = "11111111-1111-1111-1111-111111111111", Label = "At least one of the criteria below"},
                    new Option() { Guid = "00000000-0000-0000-0000-000000000000", Label = "All of the criteria below"}
                }
            };

            // Unlike AnyTargetAppliesAwards, this target setting uses a plain Boolean editor
            // rather than a two-option choice.
            inheritedFields["AnyTargetAdvertises"] = new DefinitionField
            {                
                Editor = "Boolean",
                Label = "Any target advertises",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse(Constants.FieldIds.Promotion.AnyTargetAdvertises)
            };


                       // Status is required short text whose Guid is written inline rather than
                       // taken from Constants.
                       inheritedFields["Status"] = new DefinitionField
            {
                Editor = "ShortText",
                Label = "Status",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse("B8DE455E-2E95-4E85-AE1D-46736F240D7E")
            };

            // Returns the base dictionary itself, now holding both the inherited entries and the
            // promotion entries.
            return inheritedFields;
        }
   
    }
}
