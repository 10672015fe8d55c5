/*
 * Builds the form-field definitions for a campaign's built-in properties on top of the base entity
 * definition mapping. Each field gets an editor type, a label, validation and the same Guid that
 * CampaignDataMapper puts on that field's value. The Stores field gets its selectable options from
 * the security service's product catalog groups. That service is resolved through ObjectFactory
 * when the mapper is constructed.
 */
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Security;

namespace ZenvaLix.Marketing.Mappers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenvaLix.SystemHttp.Mappers;
    using ZenvaLix.Security.Marketing;

    public class CampaignMetaMapper : EntityMetaMapper
    {
        /// <summary>
        /// Resolved from ObjectFactory.Instance when the mapper is created, so ISecurityService
        /// must already be registered with the container at that point. The field is public and can
        /// be reassigned afterwards.
        /// </summary>
        public ISecurityService SecurityService = ObjectFactory.Instance.Resolve<ISecurityService>();
        
        /// <summary>
        /// Calls the base mapping first, then assigns each key through the indexer. An entry from
        /// the base with the same key is therefore replaced, where Add would throw on the
        /// duplicate. The result argument is only passed through to the base.
        /// </summary>
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            var mapDefinition = base.MapDefinition(definition, result);

            // Name, StartDate and EndDate are the only fields here marked Required. Every other
            // field gets an empty Validation.
            mapDefinition["Name"] = new DefinitionField
            {
                Editor = "ShortText",
                Label = "Name",
                Multilingual = false,
                Validation = new Validation
                {
                    Required = true
                },
                Guid = Guid.Parse("2A73F94C-9E02-4D31-9358-F74201693B1F")
            };

            mapDefinition["CreatedBy"] = new DefinitionField
            {
                Label = "Created By",
                Placeholder = "Created By",
                Validation = new Validation(),
                Guid = new Guid("A38861B4-624A-42B7-A63F-E7FBFA165BB8"),
                Editor = "ShortText"
            };

            mapDefinition["ModifiedBy"] = new DefinitionField
            {
                Label = "Modified By",
                Placeholder = "Modified By",
                Validation = new Validation(),
                Guid = new Guid("BC185B73-B88E-4DDB-83B3-91DD8E59008D"),
                Editor = "ShortText"
            };

            mapDefinition["CreatedOn"] = new DefinitionField
            {
                Label = "Created On",
                Placeholder = "Created On",
                Validation = new Validation(),
                Guid = new Guid("80FB4E6D-BD21-46DD-AB8B-6C20891126D8"),
                Editor = "DateTime"
            };

            mapDefinition["ModifiedOn"] = new DefinitionField
            {
                Label = "Modified On",
                Placeholder = "Modified On",
                Validation = new Validation(),
                Guid = new Guid("80fb4e6d-bd21-46dd-ab8b-6c20891126d8"),
                Editor = "DateTime"
            };

            mapDefinition["Priority"] = new DefinitionField
            {
                Editor = "ShortText",
                Label = "Priority",
                Multilingual = false,
                Validation = new Validation(),
                Guid = Guid.Parse("bc185b73-b88e-4ddb-83b3-91dd8e59008d")
            };

            mapDefinition["StartDate"] = new DefinitionField
            {
                Editor = "DateTime",
                Label = "Start Date/Time",
                Multilingual = false,
                Validation = new Validation
                {
                    Required = true
                },
                Guid = Guid.Parse("BB452CB0-5791-4993-9057-F07E8BD2C69F")
            };

            mapDefinition["EndDate"] = new DefinitionField
            {
                Editor = "DateTime",
                Label = "End Date/Time",
                Multilingual = false,
                Validation = new Validation
                {
                    Required = true
                },
                Guid = Guid.Parse("68D5023E-0290-4EB1-B709-09646D32FB4D")
            };

            // This is a multi-select over the store options. The matching value from
            // CampaignDataMapper is the selected store keys joined by "|".
            mapDefinition["Stores"] = new DefinitionField
            {
                Editor = "EnumMultiSelect",
                Label = "Stores",
                Multilingual = false,
                Validation = new Validation(),
                Guid = System.Guid.Parse("1D6235A8-9FDD-4885-8649-A009B2E0AD3C"),
                Options = GetStores()
            };

            // Uses a Number editor, although CampaignDataMapper supplies this value as a string.
            mapDefinition["ChildrenCount"] = new DefinitionField
            {
                Label = "ChildrenCount",
                Validation = new Validation(),
                Guid = new Guid("E550F0F6-DBDC-4B67-BC61-539680F6D178"),
                Editor = "Number"
            };

            mapDefinition["Status"] = new DefinitionField
            {
                Label = "Status",
                Validation = new Validation(),
                Guid = new Guid("DFCF2433-9355-48F0-A070-CF862E5D5740"),
                Editor = "ShortText"
            };

            // Uses a Boolean editor, and CampaignDataMapper passes item.Enabled through
            // unconverted.
            mapDefinition["Enabled"] = new DefinitionField
            {
                Label = "Enabled",
                Validation = new Validation(),
                Guid = new Guid("A2F87912-95B6-42BA-89A1-6FCBA1AE5849"),
                Editor = "Boolean"
            };

            return mapDefinition;
        }

        /// <summary>
        /// GetProductCatalogGroups is called as soon as this method runs. The Select is deferred,
        /// so each enumeration of Options projects the returned groups again, turning each group's
        /// Guid and Name into an Option.
        /// </summary>
        private IEnumerable<Option> GetStores()
        {
            return SecurityService.GetProductCatalogGroups().Select(store => new Option
            {
                Guid = store.Guid,
                Label = store.Name
            });
        }
    }
}
