/*
 * Copies a fixed set of campaign item properties onto a dynamic promotion object, pairing each
 * value with a field identifier, then returns the same mutated object.
 */
using System;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure;
using ZenvaLix.Query;
using ZenvaLix.Search;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Slugs;

namespace ZenvaLix.Marketing.Mappers
{
    public static class PromotionDataMapper
    {
        /// <summary>
        /// Needs non-null item and item.Definition, and a target that accepts these member
        /// assignments at runtime, or the binder throws.
        /// </summary>
        public static dynamic AddBuiltInProperties(dynamic promotion, CampaignItemBase item)
        {
            promotion.Name = new { Value = item.Name, FieldId = new Guid("4E537C85-0EF1-43C6-ACAF-EE3B379DE669") };
            promotion.CreatedBy = new { Value = item.CreatedBy, FieldId = new Guid("CC0DF340-E50F-4609-A2C7-109682E65364") };
            promotion.CreatedOn = new { Value = item.CreatedOn, FieldId = new Guid("A0221C7E-6B93-46BB-813E-749AFB3D0012") };
            promotion.ModifiedBy = new { Value = item.ModifiedBy, FieldId = new Guid("486EBD11-2B30-421D-871C-CC35C72674C2") };
            promotion.ModifiedOn = new { Value = item.ModifiedOn, FieldId = new Guid("783E165B-9086-4597-ABE8-97CD3C19729F") };
            promotion.Guid = new { Value = item.Guid, FieldId = new Guid("10BF307E-E7A6-4401-A845-ABD16231D0F2") };
            promotion.Enabled = new { Value = item.Enabled, FieldId = new Guid("0F03F64F-4DA6-4F93-935A-2B765D7E2EE8") };
            // These field ids come from shared constants, parsed on every call, so a malformed
            // constant throws FormatException here.
            promotion.AnyTargetAdvertises = new { Value = item.AnyTargetAdvertises, FieldId = new Guid(Constants.FieldIds.Promotion.AnyTargetAdvertises) };
            // Unlike the others, this flag is stored under Values as a one-element string array,
            // choosing one of two fixed GUID strings.
            promotion.AnyTargetAppliesAwards = new { Values = new[] { item.AnyTargetAppliesAward ? "11111111-1111-1111-1111-111111111111" : "00000000-0000-0000-0000-000000000000" }, FieldId = new Guid(Constants.FieldIds.Promotion.AnyTargetAppliesAwards) };
            promotion.AllowNextCampaignItems = new { Value = item.AllowNextCampaignItems, FieldId = new Guid(Constants.FieldIds.Promotion.AllowNextCampaignItems) };
            promotion.Priority = new { Value = item.Priority, FieldId = new Guid(Constants.FieldIds.Promotion.Priority) };
            // Status comes from Enabled: true gives Published, false gives Draft.
            promotion.Status = new { Value = item.Enabled ? "Published" : "Draft", FieldId = new Guid("B8DE455E-2E95-4E85-AE1D-46736F240D7E") };
            // Holds the definition's name as its value and the definition's Guid as its only
            // reference.
            promotion.Definition = new { Value = item.Definition.Name, References = new object[] { item.Definition.Guid }, FieldId = new Guid("0B058B27-0EA8-404E-84DF-5D9648858523") };
            return promotion;
        }
    }
}
