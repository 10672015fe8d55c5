// Part of the RavenDB client stand-in: the text form of a document query and its evaluation.
// DocumentQuery writes clauses as field:"value" and field:[Dx1 TO Dx2] joined by AND/OR and grouped
// by parentheses (a backslash escapes a character of a field name); this parser turns that text back
// into a test on stored documents. Adjacent clauses without an operator are ORed; a dangling operator
// or an empty group adds no condition.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Indexing;

namespace Raven.Client.Internal
{
    internal static class QueryText
    {
        const string NullValue = "NULL_VALUE";

        public static string EscapeField(string fieldName)
        {
            var builder = new StringBuilder();
            for (var i = 0; i < fieldName.Length; i++)
            {
                var c = fieldName[i];
                if (c == '\\' && i + 1 < fieldName.Length)
                {
                    // already escaped by the caller
                    builder.Append(c).Append(fieldName[++i]);
                    continue;
                }
                if (char.IsWhiteSpace(c) || "\\:()[]{}\"".IndexOf(c) >= 0)
                    builder.Append('\\');
                builder.Append(c);
            }
            return builder.ToString();
        }

        public static string FormatValue(object value)
        {
            var term = FieldReader.Term(value);
            if (term == null)
                return NullValue;
            return Quote(term);
        }

        public static string FormatRangeBound(object value)
        {
            if (value == null)
                return "*";
            return NumberUtil.NumberToString(value) ?? Quote(FieldReader.Term(value));
        }

        static string Quote(string term)
        {
            return "\"" + term.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// A test for the query text; null when the text sets no condition.
        /// </summary>
        public static Func<JToken, bool> Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            var parser = new Parser(Tokenize(text));
            return parser.ParseOr();
        }

        class Token
        {
            public string Kind; // "(", ")", "AND", "OR", "TERM"
            public string Field;
            public string Value; // quoted value, or null for NULL_VALUE
            public RangeTerm Range;
        }

        static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '(' || c == ')') { tokens.Add(new Token { Kind = c.ToString() }); i++; continue; }

                var word = ReadWord(text, ref i);
                if (i < text.Length && text[i] == ':')
                {
                    i++;
                    tokens.Add(ReadTerm(text, ref i, word));
                    continue;
                }
                // A bare word other than AND, &&, OR and || throws a FormatException in this stub,
                // so NOT and a term without a field are rejected, while Lucene's query parser
                // reads NOT as an operator and searches a bare word in the default field.
                if (word == "AND" || word == "&&")
                    tokens.Add(new Token { Kind = "AND" });
                else if (word == "OR" || word == "||")
                    tokens.Add(new Token { Kind = "OR" });
                else if (word.Length == 0)
                    i++;
                else
                    throw new FormatException("Could not parse query near '" + word + "' in: " + text);
            }
            return tokens;
        }

        static string ReadWord(string text, ref int i)
        {
            var builder = new StringBuilder();
            while (i < text.Length)
            {
                var c = text[i];
                if (c == '\\' && i + 1 < text.Length) { builder.Append(text[i + 1]); i += 2; continue; }
                if (char.IsWhiteSpace(c) || c == ':' || c == '(' || c == ')') break;
                builder.Append(c);
                i++;
            }
            return builder.ToString();
        }

        static Token ReadTerm(string text, ref int i, string field)
        {
            var token = new Token { Kind = "TERM", Field = field };
            if (i < text.Length && text[i] == '"')
            {
                token.Value = ReadQuoted(text, ref i);
            }
            else if (i < text.Length && (text[i] == '[' || text[i] == '{'))
            {
                token.Range = ReadRange(text, ref i);
            }
            else
            {
                var start = i;
                while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != ')') i++;
                var word = text.Substring(start, i - start);
                // An unquoted value is kept as written and later compared whole, so * and ? match
                // only those characters in this stub, while Lucene's query parser reads them as
                // wildcards.
                token.Value = word == NullValue ? null : word;
            }
            return token;
        }

        /// <summary>
        /// Reads a range text such as "[Dx9 TO Dx21]".
        /// </summary>
        public static RangeTerm ParseRange(string text)
        {
            var i = 0;
            SkipSpaces(text, ref i);
            if (i >= text.Length || (text[i] != '[' && text[i] != '{'))
                throw new FormatException("Not a range: " + text);
            return ReadRange(text, ref i);
        }

        static RangeTerm ReadRange(string text, ref int i)
        {
            var includeLower = text[i] == '[';
            i++;
            var lower = ReadBound(text, ref i);
            SkipSpaces(text, ref i);
            var to = ReadWord(text, ref i);
            if (to != "TO")
                throw new FormatException("Expected TO in range: " + text);
            var upper = ReadBound(text, ref i);
            SkipSpaces(text, ref i);
            if (i >= text.Length || (text[i] != ']' && text[i] != '}'))
                throw new FormatException("Unclosed range: " + text);
            var includeUpper = text[i] == ']';
            i++;
            return new RangeTerm(lower, includeLower, upper, includeUpper);
        }

        static object ReadBound(string text, ref int i)
        {
            SkipSpaces(text, ref i);
            if (i < text.Length && text[i] == '"')
                return ReadQuoted(text, ref i);
            var start = i;
            while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != ']' && text[i] != '}') i++;
            var word = text.Substring(start, i - start);
            if (word == "*" || word == "NULL")
                return null;
            var number = NumberUtil.StringToNumber(word);
            if (number != null)
                return Convert.ToDouble(number, CultureInfo.InvariantCulture);
            double plain;
            if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out plain))
                return plain;
            return word;
        }

        static string ReadQuoted(string text, ref int i)
        {
            var builder = new StringBuilder();
            i++; // opening quote
            while (i < text.Length && text[i] != '"')
            {
                if (text[i] == '\\' && i + 1 < text.Length) i++;
                builder.Append(text[i]);
                i++;
            }
            i++; // closing quote
            return builder.ToString();
        }

        static void SkipSpaces(string text, ref int i)
        {
            while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
        }

        class Parser
        {
            readonly List<Token> _tokens;
            int _position;

            public Parser(List<Token> tokens)
            {
                _tokens = tokens;
            }

            Token Peek { get { return _position < _tokens.Count ? _tokens[_position] : null; } }

            bool AtGroupEnd { get { return Peek == null || Peek.Kind == ")"; } }

            public Func<JToken, bool> ParseOr()
            {
                Func<JToken, bool> result = null;
                while (!AtGroupEnd)
                {
                    if (Peek.Kind == "OR" || Peek.Kind == "AND")
                    {
                        // leading or dangling operator
                        _position++;
                        continue;
                    }
                    var next = ParseAnd();
                    result = Combine(result, next, false);
                    if (Peek != null && Peek.Kind == "OR")
                        _position++;
                }
                return result;
            }

            Func<JToken, bool> ParseAnd()
            {
                var result = ParsePrimary();
                while (Peek != null && Peek.Kind == "AND")
                {
                    _position++;
                    if (AtGroupEnd || Peek.Kind == "OR")
                        break;
                    result = Combine(result, ParsePrimary(), true);
                }
                return result;
            }

            Func<JToken, bool> ParsePrimary()
            {
                var token = _tokens[_position++];
                if (token.Kind == "(")
                {
                    var inner = ParseOr();
                    if (Peek != null && Peek.Kind == ")")
                        _position++;
                    return inner;
                }
                if (token.Kind == ")")
                    return null;

                var field = token.Field;
                if (token.Range != null)
                {
                    var range = token.Range;
                    return doc => FieldReader.Values(doc, field).Any(range.Matches);
                }
                if (token.Value == null)
                    return doc => FieldReader.Values(doc, field).Count == 0;

                var expected = token.Value;
                return doc => FieldReader.Values(doc, field).Any(v => string.Equals(FieldReader.Term(v), expected, StringComparison.OrdinalIgnoreCase));
            }

            static Func<JToken, bool> Combine(Func<JToken, bool> left, Func<JToken, bool> right, bool and)
            {
                if (left == null) return right;
                if (right == null) return left;
                if (and) return doc => left(doc) && right(doc);
                return doc => left(doc) || right(doc);
            }
        }
    }

    /// <summary>
    /// A range such as [Dx0 TO Dx10] (inclusive) or {Dx0 TO Dx10} (exclusive); a null bound is open.
    /// </summary>
    internal class RangeTerm
    {
        readonly object _lower;
        readonly bool _includeLower;
        readonly object _upper;
        readonly bool _includeUpper;

        public RangeTerm(object lower, bool includeLower, object upper, bool includeUpper)
        {
            _lower = lower;
            _includeLower = includeLower;
            _upper = upper;
            _includeUpper = includeUpper;
        }

        public static RangeTerm Parse(string text)
        {
            return QueryText.ParseRange(text);
        }

        public bool Matches(JValue value)
        {
            if (_lower is string || _upper is string)
            {
                var term = FieldReader.Term(value);
                return Within(string.CompareOrdinal(term, (string)_lower ?? term), string.CompareOrdinal(term, (string)_upper ?? term));
            }

            var number = FieldReader.Number(value);
            if (number == null)
                return false;
            return Within(_lower == null ? 0 : number.Value.CompareTo((double)_lower), _upper == null ? 0 : number.Value.CompareTo((double)_upper));
        }

        bool Within(int againstLower, int againstUpper)
        {
            var aboveLower = _lower == null || againstLower > 0 || (_includeLower && againstLower == 0);
            var belowUpper = _upper == null || againstUpper < 0 || (_includeUpper && againstUpper == 0);
            return aboveLower && belowUpper;
        }
    }
}
