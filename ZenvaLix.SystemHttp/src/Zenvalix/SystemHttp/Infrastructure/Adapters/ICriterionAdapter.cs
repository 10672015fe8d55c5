using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.SystemHttp.Models;
using Definition = ZenvaLix.SystemHttp.Models.Definition;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters
{
    /// <summary>
    /// Describes one kind of promotion criterion (target) to the API: its fields, its data, and how
    /// a patch request is applied to it.
    /// </summary>
    public interface ICriterionAdapter
    {
        IDictionary<string, DefinitionField> GetDefinition();

        Definition GetShallowDefinition();

        IDictionary<string, object> GetSingleData(Guid promotionGuid, Guid criterionGuid);

        List<IDictionary<string, object>> GetData(Guid promotionGuid);

        void SetData(Target criterion, Dictionary<string, JToken> request);

        bool Supports(Type type);
    }
}
