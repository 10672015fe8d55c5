using System;
using System.Globalization;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Mappers
{
    /// <summary>
    /// Builds the value of one discount field for the API: the field's guid and its value as text.
    /// </summary>
    public static class PropertyMapper
    {
        public static Property MapTo(string guid, object value)
        {
            return new Property
            {
                Guid = new Guid(guid),
                Value = Convert.ToString(value, CultureInfo.InvariantCulture)
            };
        }
    }
}
