/*
 * Fixed Guids that the item providers assign as their Id in their constructors, one for each kind
 * of item: data type, product definition, definition and product.
 */
using System;

namespace ZenvaLix.Umbraco7.UaaS.Providers
{
    public static class ItemProviderIds
    {
        public static Guid ItemProviderDataTypeId = new Guid("{C22FA68E-1443-4A84-8CCE-B94938BFF51D}");
        public static Guid ItemProviderProductDefinitionId = new Guid("{02C6F074-52AC-4C9E-8E84-3F66DD1D4051}");
        public static Guid ItemProviderDefinitionId = new Guid("{D0DF4485-72D7-4D79-8F05-AA8D9FF2298E}");
        public static Guid ItemProviderProductId = new Guid("{38ED0CDF-163E-4097-A1AC-857368327D36}");
    }
}
