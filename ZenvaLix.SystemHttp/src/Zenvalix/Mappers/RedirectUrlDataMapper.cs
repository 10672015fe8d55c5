using System.Collections.Generic;
using ZenvaLix.Settings.Models;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.RedirectUrl;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills a redirect URL's value under the key RedirectUrlMetaMapper describes.
    /// </summary>
    public class RedirectUrlDataMapper : EntityDictionaryDataMapper
    {
        public IDictionary<string, object> AddProperties(IDictionary<string, object> data, RedirectUrlDTO item)
        {
            data["uri"] = BuiltInFields.Value(Ids.Uri, item.RedirectUrl);

            return data;
        }
    }
}
