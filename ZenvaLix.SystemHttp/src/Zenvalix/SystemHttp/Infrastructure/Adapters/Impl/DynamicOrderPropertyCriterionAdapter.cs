/*
 * Reads and patches dynamic order property criteria that belong to promotions. GetDefinition and
 * GetShallowDefinition describe the criterion's editable fields. GetSingleData and GetData load
 * targets from the injected repository and turn each into a dictionary through MapToDict. SetData
 * validates a patch with ValidateRequest, then applies its fields and saves. Field guids are
 * reused between the definition and the mapped data so the two line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Definition = ZenvaLix.SystemHttp.Models.Definition;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters.Impl
{
    public class DynamicOrderPropertyCriterionAdapter : ICriterionAdapter
    {
        /// <summary>
        /// Every read goes through this repository, so it must be set before GetSingleData or
        /// GetData is called.
        /// </summary>
        [Mandatory]
        public IRepository<DynamicOrderPropertyTarget> dynamicOrderPropertyTargetRepository { get; set; }
        /// <summary>
        /// The compareMode field is an enum editor whose five options pair comparison symbols with
        /// CompareMode values. The other fields use short text or boolean editors.
        /// </summary>
        public IDictionary<string, DefinitionField> GetDefinition()
        {
            return new Dictionary<string, DefinitionField>()
            {
                { "definition", DefinitionMapper.MapTo("879142D3-43F1-4B68-9D16-BC211E97AE91", false, "Definition", "Select definition", null, null) },
                { "key", DefinitionMapper.MapTo("4E1C64E4-0171-49D2-9C58-D9CBA87FCB68", false, "Property name", null, Constants.Editors.ShortTextEditor, null) },
                { "value", DefinitionMapper.MapTo("53872C7F-E789-4E76-9F6A-100731AFC983", false, "Value", null, Constants.Editors.ShortTextEditor, null) },
                { "compareMode", DefinitionMapper.MapTo("7756435B-FFA6-4EE7-9561-07FBAB1041A5", false, "Comparison unit", null, Constants.Editors.Enum, new List<Option> { new Option { Label = "=", Guid = CompareMode.Equals }, new Option { Label = "<", Guid = CompareMode.LessThan }, new Option { Label = "<=", Guid = CompareMode.LessThanOrEqualTo }, new Option { Label = ">", Guid = CompareMode.GreaterThan }, new Option { Label = ">=", Guid = CompareMode.GreaterThanOrEqualTo } }) },
                { "targetOrderline", DefinitionMapper.MapTo("64A47709-4467-4AF0-995F-65853152D4CE",false, "Target order line", null, Constants.Editors.BooleanEditor, null) }
            };            
        }

        public Definition GetShallowDefinition()
        {
            // Uses the same guid as the "definition" field in GetDefinition.
            return DefinitionMapper.MapTo("879142D3-43F1-4B68-9D16-BC211E97AE91", "Dynamic order property");
        }

        public IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid)
        {
            // Both guids have to match, so a criterion that exists under a different promotion is
            // reported as not found.
            var dynamicOrderPropertyTarget = dynamicOrderPropertyTargetRepository
                .SingleOrDefault(ct => ct.CampaignItem.Guid == promotionGuid && ct.Guid == criterionGuid);

            if (dynamicOrderPropertyTarget == null)
                throw new NotFoundException(string.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));

            return MapToDict(dynamicOrderPropertyTarget);
        }

        public List<IDictionary<string, object>> GetData(Guid promotionGuid)
        {
            var dynamicOrderPropertyTargets = dynamicOrderPropertyTargetRepository
                .Select(ct => ct.CampaignItem.Guid == promotionGuid);

            if (dynamicOrderPropertyTargets == null)
                throw new NotFoundException(string.Format("Could not find a Criteria associated to Promotion with guid {0}.", promotionGuid));

            var list = new List<IDictionary<string, object>>();

            // Each target goes through MapToDict, so list entries have the same shape as the
            // result of GetSingleData.
            foreach (var dynamicOrderPropertyTarget in dynamicOrderPropertyTargets)
            {
                list.Add(MapToDict(dynamicOrderPropertyTarget));
            }

            return list;
        }

        public void SetData(Target criterion, Dictionary<string, JToken> request)
        {
            // Validation runs before the cast and before any assignment, so a request with an
            // unknown key or a missing "value" changes nothing.
            if (!ValidateRequest(request))
                throw new ArgumentException(string.Format("Patch request for criterion with guid: {0} contained invalid key(s).", criterion.Guid));

            var quantityTarget = (DynamicOrderPropertyTarget)criterion;

            // Fields are applied in this order. A throw from a later field leaves the earlier
            // assignments on the object without reaching Save.
            request.Consume("targetOrderline", field =>
            {
                var targetOrderline = field["value"];

                try
                {
                    Convert.ChangeType(targetOrderline, typeof(bool));                    
                }
                catch
                {
                    throw new ArgumentException("TargetOrderLine value must be of type boolean.");
                }

                quantityTarget.TargetOrderLine = targetOrderline.ToObject<bool>();
            });

            request.Consume("compareMode", field =>
            {
                var compareMode = field["value"].ToObject<int>();

                // IsDefined checks the declared enum values, not a numeric range. A token that
                // can't become an int has already thrown inside ToObject.
                if (!Enum.IsDefined(typeof(CompareMode), compareMode))
                {
                    throw new ArgumentException("CompareMode value can not be outside range (0-4).");
                }

                quantityTarget.CompareMode = compareMode;
            });

            request.Consume("key", field =>
            {
                // ToString on the token stores a number or boolean in its text form.
                quantityTarget.Key = field["value"].ToString();
            });

            request.Consume("value", field =>
            {
                quantityTarget.Value = field["value"].ToString();
            });

            quantityTarget.Save();
        }

        private bool ValidateRequest(Dictionary<string,JToken> request)
        {
            // Both checks pass on an empty request, and then SetData only calls Save.
            return request.Keys.All(k => k == "targetOrderline" || k == "compareMode" || k == "key" || k == "value") 
                && request.Keys.All(k => request[k]["value"] != null);
        }

        public bool Supports(Type type)
        {
            // This is exact type equality, so unlike the discount adapters a subclass of
            // DynamicOrderPropertyTarget is not supported.
            return type == typeof(DynamicOrderPropertyTarget);
        }

        private Dictionary<string, object> MapToDict(DynamicOrderPropertyTarget dynamicOrderPropertyTarget)
        {
            // Every value is sent as a string, so a TargetOrderLine of true becomes "True". The
            // key, value, compareMode and targetOrderline entries reuse the guids of their
            // GetDefinition fields.
            var data = new Dictionary<string, object>();
            data.Add("key", CriteriaDataMapper.MapTo("4E1C64E4-0171-49D2-9C58-D9CBA87FCB68", dynamicOrderPropertyTarget.Key));
            data.Add("value", CriteriaDataMapper.MapTo("53872C7F-E789-4E76-9F6A-100731AFC983", dynamicOrderPropertyTarget.Value));
            data.Add("compareMode", CriteriaDataMapper.MapTo("7756435B-FFA6-4EE7-9561-07FBAB1041A5", dynamicOrderPropertyTarget.CompareMode.ToString()));
            // The definition entry lists the criterion's definition guid, in lower case, as its
            // single option.
            data.Add("definition", CriteriaDataMapper.MapTo("4B54D0BF-573E-431A-B935-04911C96CC54", "Dynamic order property", new string[] { "879142D3-43F1-4B68-9D16-BC211E97AE91".ToLower() }));
            data.Add("targetOrderline", CriteriaDataMapper.MapTo("64A47709-4467-4AF0-995F-65853152D4CE", dynamicOrderPropertyTarget.TargetOrderLine.ToString())); 
            data.Add("guid", CriteriaDataMapper.MapTo("465BFAC8-4AC8-4D54-B15F-A3FAB0686F0C", dynamicOrderPropertyTarget.Guid.ToString()));
            // Meta carries the entity guid together with the definition guid used by
            // GetShallowDefinition.
            data.Add("meta", CriteriaDataMapper.MapTo(dynamicOrderPropertyTarget.Guid.ToString(), "dynamicOrderPropertyCriterion", "879142D3-43F1-4B68-9D16-BC211E97AE91", "Dynamic order property"));
            return data;
        }
    }
}
