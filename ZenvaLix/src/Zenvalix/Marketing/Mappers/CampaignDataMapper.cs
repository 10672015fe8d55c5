/*
 * Copies a campaign's built-in fields from a CampaignResponse onto a dynamic object. Each field
 * becomes an anonymous object that pairs the value with a fixed Guid. Some fields also carry
 * EnumOptions. Each Guid equals the one CampaignMetaMapper gives the definition field of the same
 * name, which lets each value be matched to its field definition.
 */
using System;
using System.Linq;
using ZenvaLix.Marketing.Models;
using ZenvaLix.SystemHttp.Mappers;

namespace ZenvaLix.Marketing.Mappers
{
    public class CampaignDataMapper
    {
        /// <summary>
        /// Writes onto the campaign object passed in and returns that same object. item.Definition
        /// and item.Stores must not be null: reading Definition.Name fails on null, and Select
        /// throws on a null Stores.
        /// </summary>
        public dynamic AddBuiltInProperties(dynamic campaign, CampaignResponse item)
        {
            campaign.Name = new { Value = item.Name, Guid = new Guid("2A73F94C-9E02-4D31-9358-F74201693B1F") };
            campaign.CreatedBy = new { Value = item.CreatedBy, Guid = new Guid("A38861B4-624A-42B7-A63F-E7FBFA165BB8") };
            campaign.CreatedOn = new { Value = item.CreatedOn, Guid = new Guid("80FB4E6D-BD21-46DD-AB8B-6C20891126D8") };
            campaign.ModifiedBy = new { Value = item.ModifiedBy, Guid = new Guid("BC185B73-B88E-4DDB-83B3-91DD8E59008D") };
            campaign.ModifiedOn = new { Value = item.ModifiedOn, Guid = new Guid("80fb4e6d-bd21-46dd-ab8b-6c20891126d8") };
            campaign.Guid = new { Value = item.Guid, Guid = new Guid("56043079-96DC-46D9-B83D-E1BDD8B2CB04") };
            // The definition's name becomes the display Value, and its Guid becomes the only enum
            // option.
            campaign.Definition = new { Value = item.Definition.Name, EnumOptions = new object[] { item.Definition.Guid }, Guid = new Guid("044B3896-BE2F-4B94-A800-4D7BE832548E") };
            // SpecifyKind only relabels the kind and keeps the clock value. For example, 10:00
            // Unspecified becomes 10:00 Utc, not a shifted time.
            campaign.StartDate = new { Value = DateTime.SpecifyKind(item.StartDate, DateTimeKind.Utc), Guid = new Guid("BB452CB0-5791-4993-9057-F07E8BD2C69F") };
            campaign.EndDate = new { Value = DateTime.SpecifyKind(item.EndDate, DateTimeKind.Utc), Guid = new Guid("68D5023E-0290-4EB1-B709-09646D32FB4D") };
            campaign.Priority = new { Value = item.Priority.ToString(), Guid = new Guid("bc185b73-b88e-4ddb-83b3-91dd8e59008d") };
            // Store keys are joined with "|" and store values become EnumOptions in the same
            // order. For example, keys a and b give "a|b". An empty Stores gives "" and an empty
            // array.
            campaign.Stores = new { Value = string.Join("|", item.Stores.Select(store => store.Key)), EnumOptions = item.Stores.Select(store => store.Value).ToArray(), Guid = new Guid("1D6235A8-9FDD-4885-8649-A009B2E0AD3C") };
            campaign.ChildrenCount = new { Value = item.ChildrenCount.ToString(), Guid = new Guid("E550F0F6-DBDC-4B67-BC61-539680F6D178") };
            campaign.Status = new { Value = item.Status, Guid = new Guid("DFCF2433-9355-48F0-A070-CF862E5D5740") };
            campaign.Enabled = new { Value = item.Enabled, Guid = new Guid("A2F87912-95B6-42BA-89A1-6FCBA1AE5849") };

            return campaign;
        }
    }
}
