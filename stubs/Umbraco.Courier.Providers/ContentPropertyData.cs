// Stand-in for Umbraco Courier's item providers (Umbraco.Courier.ItemProviders; the host's, not rebuilt): the item that
// carries the property values of one content node, each with the alias of the editor it was entered in.
using System;
using System.Collections.Generic;
using Umbraco.Courier.Core;

namespace Umbraco.Courier.ItemProviders
{
    public static class ItemProviderIds
    {
        public static Guid propertyDataItemProviderGuid = new Guid("5b2d9c07-7e1f-4c55-9a53-1f2b5a0d6c31");
    }

    public class ContentProperty
    {
        public string Alias { get; set; }

        public string PropertyEditorAlias { get; set; }

        public object Value { get; set; }
    }

    public class ContentPropertyData : Item
    {
        public ContentPropertyData()
        {
            Data = new List<ContentProperty>();
        }

        public List<ContentProperty> Data { get; set; }
    }
}
