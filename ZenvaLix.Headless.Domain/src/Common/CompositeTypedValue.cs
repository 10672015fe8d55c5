using System;
using System.Text;

namespace ZenvaLix.Headless.Common.TypedValue
{
    /// <summary>
    /// A value made of several parts (such as a paging token), carried as one opaque string: the
    /// parts joined by '|' in base64url. It converts to that string.
    /// </summary>
    public abstract class CompositeTypedValue<T> where T : CompositeTypedValue<T>
    {
        private const char Separator = '|';

        protected CompositeTypedValue(string[] parts)
        {
            Value = Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join(Separator.ToString(), parts)))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public string Value { get; }

        public override string ToString() => Value;

        public static implicit operator string(CompositeTypedValue<T> value) => value?.Value;

        /// <summary>The parts of a value; throws FormatException when it is no such value.</summary>
        protected static string[] SplitInput(string value)
        {
            var base64 = (value ?? throw new FormatException("No value given")).Replace('-', '+').Replace('_', '/');
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='))).Split(Separator);
        }
    }
}
