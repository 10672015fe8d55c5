/*
 * Copies the built-in fields of a campaign item onto a dynamic promotion object. Each value is
 * wrapped in an anonymous object that pairs it with a fixed field GUID. The promotion is changed
 * in place and then returned.
 */
using System;
using System.Web;

namespace ZenvaLix.Catalog.Models
{
    public static class PromotionDataMapper
    {
        /// <summary>
        /// Members are bound at runtime, so promotion must allow new members to be set. A null item
        /// or item.Definition throws NullReferenceException.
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
            // These FieldIds constants are strings parsed on every call, and a malformed one makes
            // new Guid throw FormatException.
            promotion.AnyTargetAdvertises = new { Value = item.AnyTargetAdvertises, FieldId = new Guid(ZenvaLix.Constants.FieldIds.Promotion.AnyTargetAdvertises) };
            // Unlike the other fields, this flag is stored as a one-element Values array holding
            // one of two fixed strings, chosen by AnyTargetAppliesAward.
            promotion.AnyTargetAppliesAwards = new
            {
                Values = new[] { item.AnyTargetAppliesAward ? "11111111-1111-1111-1111-111111111111" : "00000000-0000-0000-0000-000000000000" },
                FieldId = new Guid(ZenvaLix.Constants.FieldIds.Promotion.AnyTargetAppliesAwards)
            };
            promotion.AllowNextCampaignItems = new { Value = item.AllowNextCampaignItems, FieldId = new Guid(ZenvaLix.Constants.FieldIds.Promotion.AllowNextCampaignItems) };
            promotion.Priority = new { Value = item.Priority, FieldId = new Guid(ZenvaLix.Constants.FieldIds.Promotion.Priority) };
            // The definition's name goes in Value, and its Guid goes in a one-element References
            // array.
            promotion.Definition = new
            {
                Value = item.Definition.Name,
                References = new object[] { item.Definition.Guid },
                FieldId = new Guid("0B058B27-0EA8-404E-84DF-5D9648858523")
            };

            // Returns the same object that was passed in.
            return promotion;
        }
    }
}
