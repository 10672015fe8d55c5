using System.Collections.Generic;
using ZenvaLix.Settings.Models;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.ApiAccess;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills a store's API access values under the keys ApiAccessMetaMapper describes.
    /// </summary>
    public class ApiAccessDataMapper : EntityDictionaryDataMapper
    {
        public IDictionary<string, object> AddProperties(IDictionary<string, object> data, GetApiAccessResponse item)
        {
            data["clientId"] = BuiltInFields.Value(Ids.ClientId, item.ClientId);
            data["secret"] = BuiltInFields.Value(Ids.Secret, item.ClientSecret);

            return data;
        }
    }
}
