using Sitecore.Data;

namespace ZenvaLix.Sitecore.Extensions
{
    public static class FieldListExtensions
    {
        /// <summary>
        /// Adds the field's value unless the list already holds the field (FieldList.Add throws then); the first value
        /// stays.
        /// </summary>
        public static void SafeAdd(this FieldList fieldList, ID fieldId, string value)
        {
            if (fieldList[fieldId] == null)
            {
                fieldList.Add(fieldId, value);
            }
        }
    }
}
