// Stand-in for SubSonic 3's SubSonic.Extensions value conversion (ChangeTypeTo): turns a database or key
// value into the type of the property that holds it.
using System;
using System.Globalization;

namespace SubSonic.Extensions
{
    public static class Objects
    {
        public static T ChangeTypeTo<T>(this object value)
        {
            return (T)ChangeTypeTo(value, typeof(T));
        }

        internal static object ChangeTypeTo(this object value, Type conversionType)
        {
            var underlying = Nullable.GetUnderlyingType(conversionType);
            if (value == null || value == DBNull.Value)
                return conversionType.IsValueType && underlying == null ? Activator.CreateInstance(conversionType) : null;
            var target = underlying ?? conversionType;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return value is string s ? Enum.Parse(target, s, true) : Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
            if (target == typeof(Guid))
                return value is byte[] bytes ? new Guid(bytes) : new Guid(value.ToString());
            if (target == typeof(bool) && value is string text)
                return text == "1" || bool.Parse(text);
            if (target == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (target == typeof(DateTimeOffset) && value is DateTime dt)
                return new DateTimeOffset(dt);
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
