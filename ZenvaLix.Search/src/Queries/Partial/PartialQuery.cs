/*
 * Holds one side of a compiled comparison: the field name from Query, a value that may not be
 * null, a comparison operator and the value's type.
 */
using System;

namespace ZenvaLix.Search.Queries.Partial
{
    /// <summary>
    /// This Operator names a comparison; SearchCompiler aliases Queries.Operator instead, which has
    /// different members.
    /// </summary>
    public enum Operator { Equal, NotEqual, Greater, GreatherEqual, Less, LessEqual };

    /// <summary>
    /// Base for partial queries; FieldValue rejects null with ArgumentNullException.
    /// </summary>
    public class PartialQuery : Query
    {
        private object _fieldValue;
        public object FieldValue
        {
            get { return _fieldValue; }
            set
            {
                _fieldValue = value ?? throw new ArgumentNullException("Please check that the searched value is not null");
            }
        }

        public Operator Operator { get; set; }

        public Type ReturnType { get; set; }
    }
}
