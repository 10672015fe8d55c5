using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing.Awards;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;

namespace ZenvaLix.SystemHttp.Infrastructure.Adapters
{
    /// <summary>
    /// Describes one kind of discount (award) to the API: its fields, its data, and how a patch
    /// request is applied to it.
    /// </summary>
    public interface IDiscountAdapter
    {
        Dictionary<string, DefinitionField> GetDefinition();

        Dictionary<string, object> GetData(IAward discount);

        void SetData(Award award, Dictionary<string, JToken> data);

        bool Supports(Type type);
    }
}
