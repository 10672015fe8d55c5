// Stand-in for SQL Server's dialect (T-SQL): rewrites a statement, at its execution, into what MariaDB 10.11 runs
// (with sql_mode=MSSQL, which reads "quoted" names and || as concatenation). Each T-SQL form is one general rule over
// the statement's tokens (words, quoted names, strings, parentheses; comments are dropped).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServer
{
    internal class TSql
    {
        private static readonly Regex Tokens = new Regex(@"\s+|--[^\n]*|/\*.*?\*/|N?'(?:[^']|'')*'|""(?:[^""]|"""")*""|`(?:[^`]|``)*`|\[[^\]]*\]|\d+(?:\.\d+)?(?:[eE][-+]?\d+)?|[@#?]*[\w$]+|<=|>=|<>|!=|\|\||.", RegexOptions.Singleline);

        // Words that follow a table in a FROM list without being its alias.
        private static readonly HashSet<string> Clauses = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "WHERE", "SET", "ON", "USING", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "GROUP", "ORDER", "HAVING", "UNION", "LIMIT", "END" };

        private readonly List<string> t;
        private readonly MySqlParameterCollection _parameters;

        private TSql(string sql, MySqlParameterCollection parameters)
        {
            t = Tokens.Matches(sql).Cast<Match>().Select(x => x.Value).Where(x => !char.IsWhiteSpace(x[0]) && !x.StartsWith("--") && !x.StartsWith("/*")).ToList();
            _parameters = parameters;
        }

        /// <summary>
        /// The statement as MariaDB runs it. Table-valued parameters (tables) are read as the temporary tables of their
        /// names; the names of the columns cast to bit are added to bitColumns, for the reader to give them as Boolean.
        /// </summary>
        public static string Rewrite(string sql, MySqlParameterCollection parameters, ICollection<string> tables, ISet<string> bitColumns)
        {
            var rewrite = new TSql(sql, parameters);
            rewrite.Names(tables);
            rewrite.Apply();
            rewrite.Top();
            rewrite.LimitedSubqueries();
            rewrite.Expressions(bitColumns);
            rewrite.Paging();
            rewrite.With();
            rewrite.UpdateFrom();
            rewrite.TempTables();
            rewrite.If();
            return rewrite.ToString();
        }

        /// <summary>[names] and #temp tables are quoted as MariaDB quotes them, dbo. is dropped, @@ROWCOUNT counts the rows
        /// that the last statement read or changed.</summary>
        private void Names(ICollection<string> tables)
        {
            for (var i = 0; i < t.Count; i++)
            {
                if (t[i].StartsWith("["))
                    t[i] = "`" + t[i].Substring(1, t[i].Length - 2).Replace("`", "``") + "`";
                if (Unquote(t[i]).Equals("dbo", StringComparison.OrdinalIgnoreCase) && i + 1 < t.Count && t[i + 1] == ".")
                    t.RemoveRange(i--, 2);
                else if (t[i].StartsWith("#") || tables.Contains(t[i]))
                    t[i] = "`" + t[i] + "`";
                else if (Is(t, i, "@@ROWCOUNT"))
                    t[i] = "(CASE WHEN ROW_COUNT() < 0 THEN FOUND_ROWS() ELSE ROW_COUNT() END)";
            }
        }

        /// <summary>OUTER APPLY (subquery) alias: each alias.column that the query reads becomes the subquery on that
        /// column; CROSS APPLY also keeps only the rows for which the subquery has a row.</summary>
        private void Apply()
        {
            for (var i = 0; i + 2 < t.Count; i++)
            {
                if (!(Is(t, i, "OUTER") || Is(t, i, "CROSS")) || !Is(t, i + 1, "APPLY") || t[i + 2] != "(")
                    continue;
                var close = Close(t, i + 2);
                var last = Is(t, close + 1, "AS") ? close + 2 : close + 1;
                var alias = t[last];
                var subquery = t.GetRange(i + 3, close - i - 3);
                var cross = Is(t, i, "CROSS");
                t.RemoveRange(i, last - i + 1);
                if (cross)
                    t.InsertRange(i, new[] { "JOIN", "(SELECT 1)", alias, "ON", "EXISTS", "(" }.Concat(subquery).Concat(new[] { ")" }));
                for (var j = 0; j + 2 < t.Count; j++)
                {
                    if (!t[j].Equals(alias, StringComparison.OrdinalIgnoreCase) || t[j + 1] != "." || (j > 0 && t[j - 1] == "."))
                        continue;
                    var column = new List<string> { "(" };
                    column.AddRange(Project(subquery, t[j + 2]));
                    column.Add(")");
                    if (IsSelectItem(t, j, j + 3))
                        column.AddRange(new[] { "AS", t[j + 2] });
                    t.RemoveRange(j, 3);
                    t.InsertRange(j, column);
                    j += column.Count - 1;
                }
                i--;
            }
        }

        /// <summary>Whether the tokens from..to are a whole item of a select list, with no alias.</summary>
        private static bool IsSelectItem(List<string> t, int from, int to)
        {
            if (!(to == t.Count || t[to] == "," || Is(t, to, "FROM")))
                return false;
            for (int i = from - 1, depth = 0; i >= 0; i--)
                if (t[i] == ")")
                    depth++;
                else if (t[i] == "(" && depth-- == 0)
                    return false;
                else if (depth == 0 && (Is(t, i, "SELECT") || Is(t, i, "DISTINCT") || Is(t, i, "ALL")))
                    return i == from - 1 || t[from - 1] == ",";
                else if (depth == 0 && (Is(t, i, "FROM") || Is(t, i, "WHERE") || Is(t, i, "BY") || Is(t, i, "ON") || Is(t, i, "SET")))
                    return false;
            return false;
        }

        /// <summary>The subquery with its select list narrowed to the one column.</summary>
        private static List<string> Project(List<string> subquery, string column)
        {
            var start = Is(subquery, 1, "DISTINCT") || Is(subquery, 1, "ALL") ? 2 : 1;
            if (Is(subquery, start, "TOP"))
                start = subquery[start + 1] == "(" ? Close(subquery, start + 1) + 1 : start + 2;
            var from = Find(subquery, start, subquery.Count, "FROM");
            List<string> expression = null;
            for (var k = start; k < from;)
            {
                var comma = Find(subquery, k, from, ",");
                var item = subquery.GetRange(k, (comma < 0 ? from : comma) - k);
                var last = item[item.Count - 1];
                if (last == "*")
                    expression = expression ?? item.Take(item.Count - 1).Concat(new[] { column }).ToList();
                else if (Unquote(last).Equals(Unquote(column), StringComparison.OrdinalIgnoreCase))
                {
                    var alias = item.Count > 2 && Is(item, item.Count - 2, "AS") ? 2 : item.Count > 1 && item[item.Count - 2] != "." ? 1 : 0;
                    expression = item.Take(item.Count - alias).ToList();
                    break;
                }
                k = comma < 0 ? from : comma + 1;
            }
            return subquery.Take(start).Concat(expression ?? new List<string> { column }).Concat(subquery.Skip(from)).ToList();
        }

        /// <summary>SELECT TOP n: LIMIT n at the end of that SELECT.</summary>
        private void Top()
        {
            for (var i = 1; i + 1 < t.Count; i++)
            {
                if (!Is(t, i, "TOP") || !(Is(t, i - 1, "SELECT") || (Is(t, i - 1, "DISTINCT") || Is(t, i - 1, "ALL")) && Is(t, i - 2, "SELECT")))
                    continue;
                var last = t[i + 1] == "(" ? Close(t, i + 1) : i + 1;
                var count = t[i + 1] == "(" ? t.GetRange(i + 2, last - i - 2) : t.GetRange(i + 1, 1);
                t.RemoveRange(i, last - i + 1);
                t.InsertRange(End(t, i), new[] { "LIMIT", Value(count) });
            }
        }

        /// <summary>IN, ALL, ANY or SOME (SELECT ... LIMIT n), which MariaDB refuses: the subquery is read from a derived table.</summary>
        private void LimitedSubqueries()
        {
            for (var i = 1; i + 2 < t.Count; i++)
            {
                if (!(Is(t, i, "IN") || (Is(t, i, "ALL") || Is(t, i, "ANY") || Is(t, i, "SOME")) && "=<>!".IndexOf(t[i - 1][0]) >= 0) || t[i + 1] != "(" || !Is(t, i + 2, "SELECT"))
                    continue;
                var close = Close(t, i + 1);
                if (Find(t, i + 2, close, "LIMIT") < 0)
                    continue;
                t.InsertRange(close, new[] { ")", "limited" });
                t.InsertRange(i + 2, new[] { "SELECT", "*", "FROM", "(" });
            }
        }

        /// <summary>CAST(x AS bit) is x &lt;&gt; 0, read as a Boolean; + beside a string joins strings; / between integers
        /// divides them as integers; ISNULL(x, y) is IFNULL(x, y).</summary>
        private void Expressions(ISet<string> bitColumns)
        {
            for (var i = 0; i + 1 < t.Count; i++)
            {
                if (Is(t, i, "CAST") && t[i + 1] == "(")
                {
                    var close = Close(t, i + 1);
                    if (!Is(t, close - 1, "bit") || !Is(t, close - 2, "AS"))
                        continue;
                    t[i] = "(";
                    t[close - 2] = ")";
                    t[close - 1] = "<> 0";
                    var alias = Is(t, close + 1, "AS") ? close + 2 : close + 1;
                    if (alias < t.Count)
                        bitColumns.Add(Unquote(t[alias]));
                }
                else if (t[i] == "+" && i > 0 && (IsString(t[i - 1]) || IsString(t[i + 1])))
                    t[i] = "||";
                else if (t[i] == "/" && i > 0 && IsInteger(t, LeftOperand(t, i), i) && IsInteger(t, i + 1, TermEnd(t, i + 1)))
                    t[i] = "DIV";
                else if (Is(t, i, "ISNULL") && t[i + 1] == "(" && Find(t, i + 2, Close(t, i + 1), ",") >= 0)
                    t[i] = "IFNULL";
            }
        }

        /// <summary>Where the left operand of the operator at i starts: the terms before it joined by * / %.</summary>
        private static int LeftOperand(List<string> t, int i)
        {
            var start = TermStart(t, i - 1);
            while (start > 1 && (t[start - 1] == "*" || t[start - 1] == "/" || t[start - 1] == "%" || Is(t, start - 1, "DIV")))
                start = TermStart(t, start - 2);
            return start;
        }

        /// <summary>Where the term that ends at last starts.</summary>
        private static int TermStart(List<string> t, int last)
        {
            if (Is(t, last, "END"))
                for (int i = last - 1, depth = 1; i >= 0; i--)
                    if ((depth += Is(t, i, "END") ? 1 : Is(t, i, "CASE") ? -1 : 0) == 0)
                        return i;
            if (t[last] != ")")
                return last;
            var open = last;
            for (var depth = 1; depth > 0 && open > 0;)
                depth += t[--open] == ")" ? 1 : t[open] == "(" ? -1 : 0;
            return open > 0 && IsWord(t[open - 1]) ? open - 1 : open;
        }

        /// <summary>Where the term that starts at first ends (the index after it).</summary>
        private static int TermEnd(List<string> t, int first)
        {
            if (first >= t.Count)
                return first;
            if (t[first] == "-" || t[first] == "+")
                return TermEnd(t, first + 1);
            if (Is(t, first, "CASE"))
                for (int i = first + 1, depth = 1; i < t.Count; i++)
                    if ((depth += Is(t, i, "CASE") ? 1 : Is(t, i, "END") ? -1 : 0) == 0)
                        return i + 1;
            if (t[first] == "(" || IsWord(t[first]) && first + 1 < t.Count && t[first + 1] == "(")
                return Close(t, t[first] == "(" ? first : first + 1) + 1;
            return first + 1;
        }

        /// <summary>Whether the tokens from..to are an integer as T-SQL types it: integer numbers, counts; sums, minimums,
        /// maximums and absolute values of integers, a CASE of integers, and integers joined by + - * / %.</summary>
        private static bool IsInteger(List<string> t, int from, int to)
        {
            for (var i = from; i < to;)
            {
                var end = TermEnd(t, i);
                var term = t[i] == "-" || t[i] == "+" ? i + 1 : i;
                var call = end - term > 2 && t[term + 1] == "(";
                if (end > to || !(end - term == 1 && t[term].All(char.IsDigit)
                    || t[term] == "(" && IsInteger(t, term + 1, end - 1)
                    || call && (Is(t, term, "COUNT") || Is(t, term, "COUNT_BIG"))
                    || call && (Is(t, term, "SUM") || Is(t, term, "MIN") || Is(t, term, "MAX") || Is(t, term, "ABS")) && IsInteger(t, term + 2, end - 1)
                    || Is(t, term, "CASE") && CaseResults(t, term, end).All(x => IsInteger(t, x.Item1, x.Item2))))
                    return false;
                if (end == to)
                    return true;
                if (!(t[end] == "+" || t[end] == "-" || t[end] == "*" || t[end] == "/" || t[end] == "%" || Is(t, end, "DIV")))
                    return false;
                i = end + 1;
            }
            return false;
        }

        /// <summary>The ranges of the THEN and ELSE values of the CASE from..to.</summary>
        private static IEnumerable<Tuple<int, int>> CaseResults(List<string> t, int from, int to)
        {
            var start = -1;
            for (int i = from + 1, depth = 0; i < to; i++)
            {
                if (depth == 0 && (Is(t, i, "WHEN") || Is(t, i, "ELSE") || i == to - 1) && start >= 0)
                    yield return Tuple.Create(start, i);
                if (depth == 0 && (Is(t, i, "THEN") || Is(t, i, "ELSE")))
                    start = i + 1;
                else if (depth == 0 && Is(t, i, "WHEN"))
                    start = -1;
                depth += t[i] == "(" || Is(t, i, "CASE") ? 1 : t[i] == ")" || Is(t, i, "END") && i < to - 1 ? -1 : 0;
            }
        }

        /// <summary>OFFSET x ROWS FETCH NEXT y ROWS ONLY: an x or y computed from parameters is given as a parameter.</summary>
        private void Paging()
        {
            for (var i = 0; i + 1 < t.Count; i++)
            {
                var start = Is(t, i, "OFFSET") ? i + 1 : Is(t, i, "FETCH") && (Is(t, i + 1, "NEXT") || Is(t, i + 1, "FIRST")) ? i + 2 : -1;
                if (start < 0)
                    continue;
                var rows = start;
                while (rows < t.Count && !Is(t, rows, "ROWS") && !Is(t, rows, "ROW") && (t[rows].StartsWith("@") || char.IsDigit(t[rows][0]) || "+-*/()".Contains(t[rows])))
                    rows++;
                if (rows == t.Count || !(Is(t, rows, "ROWS") || Is(t, rows, "ROW")))
                    continue;
                var value = Value(t.GetRange(start, rows - start));
                t.RemoveRange(start, rows - start);
                t.Insert(start, value);
            }
        }

        /// <summary>WITH: RECURSIVE when a common table expression reads itself; before UPDATE or DELETE, where MariaDB
        /// takes no WITH, each one is read as a derived table.</summary>
        private void With()
        {
            for (var i = 0; i + 1 < t.Count; i++)
            {
                if (!Is(t, i, "WITH") || !IsWord(t[i + 1]))
                    continue;
                var names = new List<string>();
                var bodies = new List<List<string>>();
                var j = i + 1;
                while (j + 1 < t.Count)
                {
                    var a = t[j + 1] == "(" ? Close(t, j + 1) + 1 : j + 1;
                    if (!Is(t, a, "AS") || a + 1 >= t.Count || t[a + 1] != "(")
                        break;
                    var close = Close(t, a + 1);
                    names.Add(t[j]);
                    bodies.Add(t.GetRange(a + 2, close - a - 2));
                    j = close + 1;
                    if (j >= t.Count || t[j] != ",")
                        break;
                    j++;
                }
                if (names.Count == 0)
                    continue;
                if (Is(t, j, "UPDATE") || Is(t, j, "DELETE"))
                {
                    for (int k = j, end = End(t, j); k < end; k++)
                    {
                        var n = names.FindIndex(x => x.Equals(t[k], StringComparison.OrdinalIgnoreCase));
                        if (n < 0 || t[k - 1] == "." || (k + 1 < t.Count && t[k + 1] == "."))
                            continue;
                        var derived = new List<string> { "(" };
                        derived.AddRange(bodies[n]);
                        derived.Add(")");
                        if (!(Is(t, k + 1, "AS") || k + 1 < t.Count && IsWord(t[k + 1]) && !Clauses.Contains(t[k + 1])))
                            derived.Add(t[k]);
                        t.RemoveAt(k);
                        t.InsertRange(k, derived);
                        k += derived.Count - 1;
                        end += derived.Count - 1;
                    }
                    t.RemoveRange(i, j - i);
                }
                else if (bodies.Where((body, n) => body.Any(x => x.Equals(names[n], StringComparison.OrdinalIgnoreCase))).Any())
                    t.Insert(i + 1, "RECURSIVE");
            }
        }

        /// <summary>UPDATE target SET ... FROM sources WHERE ...: UPDATE target, sources SET ... WHERE ...</summary>
        private void UpdateFrom()
        {
            for (var i = 0; i < t.Count; i++)
            {
                if (!Is(t, i, "UPDATE"))
                    continue;
                var end = End(t, i + 1);
                var set = Find(t, i + 1, end, "SET");
                var from = set < 0 ? -1 : Find(t, set, end, "FROM");
                if (from < 0)
                    continue;
                var where = Find(t, from, end, "WHERE");
                where = where < 0 ? end : where;
                var target = t.GetRange(i + 1, set - i - 1);
                var sources = t.GetRange(from + 1, where - from - 1);
                var head = target.Count == 1 && Find(sources, 0, sources.Count, target[0]) >= 0 ? sources : target.Concat(new[] { "," }).Concat(sources).ToList();
                var assignments = t.GetRange(set, from - set);
                t.RemoveRange(i + 1, where - i - 1);
                t.InsertRange(i + 1, head.Concat(assignments));
            }
        }

        /// <summary>SELECT ... INTO #t, CREATE TABLE #t and DROP TABLE #t work on a temporary table.</summary>
        private void TempTables()
        {
            for (var i = 1; i + 1 < t.Count; i++)
            {
                if (Is(t, i, "INTO") && t[i + 1].StartsWith("`#") && !Is(t, i - 1, "INSERT"))
                {
                    int select = i, depth = 0;
                    while (select > 0 && !(depth == 0 && Is(t, select, "SELECT")))
                    {
                        select--;
                        depth += t[select] == ")" ? 1 : t[select] == "(" ? -1 : 0;
                    }
                    var name = t[i + 1];
                    t.RemoveRange(i, 2);
                    t.InsertRange(select, new[] { "CREATE", "TEMPORARY", "TABLE", name, "AS" });
                }
                else if (Is(t, i, "TABLE") && (Is(t, i - 1, "DROP") || Is(t, i - 1, "CREATE")))
                {
                    var name = i + 1;
                    while (Is(t, name, "IF") || Is(t, name, "NOT") || Is(t, name, "EXISTS"))
                        name++;
                    if (name < t.Count && t[name].StartsWith("`#"))
                        t.Insert(i++, "TEMPORARY");
                }
            }
        }

        /// <summary>IF condition BEGIN ... END: a compound statement, IF condition THEN ... END IF.</summary>
        private void If()
        {
            for (var i = 0; i < t.Count; i++)
            {
                if (!Is(t, i, "IF") || Is(t, i - 1, "END") || Is(t, i - 1, "TABLE"))
                    continue;
                var begin = i + 1;
                for (var depth = 0; begin < t.Count && !(depth == 0 && (Is(t, begin, "BEGIN") || t[begin] == ";")); begin++)
                    depth += t[begin] == "(" ? 1 : t[begin] == ")" ? -1 : 0;
                if (!Is(t, begin, "BEGIN"))
                    continue;
                var end = begin + 1;
                for (var nesting = 1; end < t.Count; end++)
                    if (Is(t, end, "BEGIN") || Is(t, end, "CASE"))
                        nesting++;
                    else if (Is(t, end, "END") && --nesting == 0)
                        break;
                var block = new List<string>();
                if (i > 0 && t[i - 1] != ";")
                    block.Add(";");
                block.AddRange(new[] { "BEGIN", "NOT", "ATOMIC", "IF" });
                block.AddRange(t.GetRange(i + 1, begin - i - 1));
                block.Add("THEN");
                block.AddRange(t.GetRange(begin + 1, Math.Min(end, t.Count) - begin - 1));
                if (block[block.Count - 1] != ";")
                    block.Add(";");
                block.AddRange(new[] { "END", "IF", ";", "END" });
                t.RemoveRange(i, Math.Min(end, t.Count - 1) - i + 1);
                t.InsertRange(i, block);
                i += block.Count - 1;
            }
        }

        /// <summary>A value given as an expression of numbers and parameters, as one parameter.</summary>
        private string Value(List<string> expression)
        {
            if (expression.Count == 1)
                return expression[0];
            var text = string.Join(" ", expression.Select(x => x.StartsWith("@") ? Convert.ToString(_parameters[x].Value, CultureInfo.InvariantCulture) : x));
            return _parameters.AddWithValue("@__value" + _parameters.Count, Convert.ToInt64(new DataTable().Compute(text, null))).ParameterName;
        }

        public override string ToString()
        {
            var sql = new StringBuilder();
            for (var i = 0; i < t.Count; i++)
            {
                if (i > 0 && t[i] != "." && t[i] != "," && t[i] != ")" && t[i - 1] != "." && t[i - 1] != "(" && !(t[i] == "(" && IsWord(t[i - 1])))
                    sql.Append(' ');
                sql.Append(t[i]);
            }
            return sql.ToString();
        }

        private static bool Is(List<string> t, int i, string word)
        {
            return i >= 0 && i < t.Count && string.Equals(t[i], word, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsWord(string token)
        {
            return char.IsLetter(token[0]) || "_@#`\"".IndexOf(token[0]) >= 0;
        }

        private static bool IsString(string token)
        {
            return token.StartsWith("'") || token.StartsWith("N'");
        }

        private static string Unquote(string token)
        {
            return token.Length > 1 && "`\"[".IndexOf(token[0]) >= 0 ? token.Substring(1, token.Length - 2) : token;
        }

        /// <summary>The index of the parenthesis that closes the one at open.</summary>
        private static int Close(List<string> t, int open)
        {
            for (int i = open, depth = 0; i < t.Count; i++)
                if (t[i] == "(")
                    depth++;
                else if (t[i] == ")" && --depth == 0)
                    return i;
            return t.Count - 1;
        }

        /// <summary>The first word at the depth of from, before to; -1 if there is none.</summary>
        private static int Find(List<string> t, int from, int to, string word)
        {
            for (int i = from, depth = 0; i < to; i++)
                if (t[i] == "(")
                    depth++;
                else if (t[i] == ")")
                    depth--;
                else if (depth == 0 && Is(t, i, word))
                    return i;
            return -1;
        }

        /// <summary>Where the statement or subquery that holds i ends: at its closing parenthesis, ; or END.</summary>
        private static int End(List<string> t, int i)
        {
            for (int depth = 0, cases = 0; i < t.Count; i++)
                if (t[i] == "(")
                    depth++;
                else if (t[i] == ")" && depth-- == 0)
                    return i;
                else if (depth == 0 && t[i] == ";")
                    return i;
                else if (Is(t, i, "CASE"))
                    cases++;
                else if (Is(t, i, "END") && cases-- == 0)
                    return i;
            return t.Count;
        }
    }
}
