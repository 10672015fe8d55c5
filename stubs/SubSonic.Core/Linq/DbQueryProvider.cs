// Stand-in for SubSonic 3's SubSonic.Linq.Structure.DbQueryProvider: runs LINQ queries over the tables of
// a database. The leading Where (==, !=, <, <=, >, >=, &&, ||, !, bool columns), OrderBy/ThenBy (on
// columns), Skip/Take, and a closing Count/Any/First/Single become one parameterised SELECT; whatever
// follows runs in memory (LINQ to Objects) over the rows it returned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Query;
using SubSonic.Schema;

namespace SubSonic.Linq.Structure
{
    public class DbQueryProvider : IQueryProvider
    {
        public DbQueryProvider(IDataProvider provider)
        {
            DataProvider = provider;
        }

        public IDataProvider DataProvider { get; private set; }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new Query<TElement>(this, expression);
        }

        public IQueryable CreateQuery(Expression expression)
        {
            var elementType = SequenceElementType(expression.Type) ?? expression.Type;
            return (IQueryable)Activator.CreateInstance(typeof(Query<>).MakeGenericType(elementType), this, expression);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            return (TResult)Execute(expression);
        }

        public object Execute(Expression expression)
        {
            var plan = new QueryPlan(this, expression);
            return typeof(QueryPlan).GetMethod("Run", BindingFlags.Instance | BindingFlags.NonPublic)
                .MakeGenericMethod(plan.ElementType).Invoke(plan, null);
        }

        /// <summary>The SELECT of a query that runs wholly in the database (for batches).</summary>
        public QueryCommand GetCommand(Expression expression)
        {
            var plan = new QueryPlan(this, expression);
            // Any call left out of the SQL makes this throw, so a query with a Select or Join
            // can't be batched here, though SubSonic's provider turns such queries into SQL.
            if (plan.Remaining.Count > 0)
                throw new NotSupportedException("The query can't be sent as one SQL statement: " + plan.Remaining[0].Method.Name);
            return plan.Command;
        }

        internal static Type SequenceElementType(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                return type.GetGenericArguments()[0];
            var enumerable = type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable != null ? enumerable.GetGenericArguments()[0] : null;
        }
    }

    internal class QueryPlan
    {
        static readonly string[] Terminals = { "Any", "Count", "LongCount", "First", "FirstOrDefault", "Single", "SingleOrDefault" };

        readonly DbQueryProvider _provider;
        readonly Expression _expression;
        readonly ConstantExpression _root;
        readonly List<MethodCallExpression> _calls = new List<MethodCallExpression>();
        readonly ITable _table;
        readonly List<string> _wheres = new List<string>();
        List<string> _orders = new List<string>();
        int? _skip, _take;
        int _translated;
        bool _countOnly;

        internal QueryPlan(DbQueryProvider provider, Expression expression)
        {
            _provider = provider;
            _expression = SplitTerminalPredicate(expression);
            var e = _expression;
            while (e is MethodCallExpression && ((MethodCallExpression)e).Method.DeclaringType == typeof(Queryable))
            {
                _calls.Insert(0, (MethodCallExpression)e);
                e = ((MethodCallExpression)e).Arguments[0];
            }
            _root = e as ConstantExpression;
            if (_root == null || !(_root.Value is IQueryable))
                throw new NotSupportedException("The query must start from a table query: " + expression);
            ElementType = ((IQueryable)_root.Value).ElementType;
            _table = provider.DataProvider.FindOrCreateTable(ElementType);
            Command = new QueryCommand(null, provider.DataProvider);
            Translate();
        }

        internal Type ElementType { get; private set; }
        internal QueryCommand Command { get; private set; }

        internal List<MethodCallExpression> Remaining
        {
            get { return _calls.Skip(_translated).ToList(); }
        }

        /// <summary>Count(p), Any(p), First(p)... are read as Where(p).Count() and so on.</summary>
        static Expression SplitTerminalPredicate(Expression expression)
        {
            var m = expression as MethodCallExpression;
            if (m == null || m.Method.DeclaringType != typeof(Queryable) || m.Arguments.Count != 2 || !Terminals.Contains(m.Method.Name))
                return expression;
            var element = m.Method.GetGenericArguments()[0];
            var where = Expression.Call(typeof(Queryable), "Where", new[] { element }, m.Arguments[0], m.Arguments[1]);
            return Expression.Call(typeof(Queryable), m.Method.Name, new[] { element }, where);
        }

        void Translate()
        {
            int lastOrderBy = -1;
            List<string> ordersBeforeLastOrderBy = null;
            int n = 0;
            for (; n < _calls.Count; n++)
            {
                var m = _calls[n];
                var name = m.Method.Name;
                var lambda = m.Arguments.Count == 2 ? StripQuotes(m.Arguments[1]) as LambdaExpression : null;
                if (name == "Where" && lambda != null && lambda.Parameters.Count == 1 && _skip == null && _take == null)
                {
                    string condition;
                    if (!new PredicateTranslator(_table, lambda.Parameters[0], Command).TryTranslate(lambda.Body, out condition))
                        break;
                    _wheres.Add(condition);
                }
                else if (name.StartsWith("OrderBy") || name.StartsWith("ThenBy"))
                {
                    var column = lambda != null && _skip == null && _take == null ? ColumnOf(lambda) : null;
                    if (column == null)
                    {
                        if (name.StartsWith("ThenBy") && lastOrderBy >= 0)
                        {
                            n = lastOrderBy;
                            _orders = ordersBeforeLastOrderBy;
                        }
                        break;
                    }
                    var part = SqlText.Quote(column.Name) + (name.EndsWith("Descending") ? " DESC" : "");
                    if (name.StartsWith("OrderBy"))
                    {
                        lastOrderBy = n;
                        ordersBeforeLastOrderBy = new List<string>(_orders);
                        _orders.Insert(0, part);
                    }
                    else
                    {
                        _orders.Insert(_orders.Count - (ordersBeforeLastOrderBy != null ? ordersBeforeLastOrderBy.Count : 0), part);
                    }
                }
                else if (name == "Skip" && m.Arguments.Count == 2 && _take == null)
                {
                    _skip = (_skip ?? 0) + (int)PredicateTranslator.Evaluate(m.Arguments[1]);
                }
                else if (name == "Take" && m.Arguments.Count == 2)
                {
                    var take = (int)PredicateTranslator.Evaluate(m.Arguments[1]);
                    _take = _take == null ? take : Math.Min(_take.Value, take);
                }
                else
                {
                    break;
                }
            }
            _translated = n;

            // A closing Count()/Any() is counted by the database; First()/Single() need one/two rows.
            if (_translated == _calls.Count - 1 && _calls[_translated].Arguments.Count == 1)
            {
                var terminal = _calls[_translated].Method.Name;
                if ((terminal == "Count" || terminal == "LongCount" || terminal == "Any") && _skip == null && _take == null)
                    _countOnly = true;
                else if (terminal == "First" || terminal == "FirstOrDefault")
                    _take = Math.Min(_take ?? 1, 1);
                else if (terminal == "Single" || terminal == "SingleOrDefault")
                    _take = Math.Min(_take ?? 2, 2);
            }

            // Every SELECT reads all columns with *, and a later Select projects the loaded
            // entities in memory, whereas SubSonic's provider names the projected columns in the
            // SQL.
            var sql = "SELECT " + (_countOnly ? "COUNT(*)" : "*") + " FROM " + SqlText.Quote(_table.Name);
            if (_wheres.Count > 0)
                sql += " WHERE " + string.Join(" AND ", _wheres);
            if (_orders.Count > 0 && !_countOnly)
                sql += " ORDER BY " + string.Join(", ", _orders);
            if (_take != null)
                sql += " LIMIT " + Command.AddParameter(_take.Value);
            else if (_skip != null)
                sql += " LIMIT 18446744073709551615";
            if (_skip != null)
                sql += " OFFSET " + Command.AddParameter(_skip.Value);
            Command.CommandSql = sql;
        }

        IColumn ColumnOf(LambdaExpression lambda)
        {
            return PredicateTranslator.ColumnOf(_table, lambda.Parameters[0], lambda.Body);
        }

        internal static Expression StripQuotes(Expression e)
        {
            while (e.NodeType == ExpressionType.Quote)
                e = ((UnaryExpression)e).Operand;
            return e;
        }

        object Run<TElement>()
        {
            if (_countOnly)
            {
                var count = Convert.ToInt64(Command.ExecuteScalar());
                switch (_calls[_translated].Method.Name)
                {
                    case "Any": return count > 0;
                    case "LongCount": return count;
                    default: return (int)count;
                }
            }

            List<TElement> rows;
            using (var rdr = Command.ExecuteReader())
            {
                rows = new List<TElement>();
                while (rdr.Read())
                {
                    var item = Activator.CreateInstance<TElement>();
                    EntityMap.LoadRow(rdr, item, _table);
                    EntityMap.MarkLoaded(item);
                    rows.Add(item);
                }
            }
            if (_translated == _calls.Count)
                return rows;

            // The rest of the query runs in memory over the rows read.
            var source = rows.AsQueryable();
            var translatedNode = _translated == 0 ? (Expression)_root : _calls[_translated - 1];
            var rest = new NodeReplacer(translatedNode, Expression.Constant(source, typeof(IQueryable<TElement>))).Visit(_expression);
            if (typeof(IQueryable).IsAssignableFrom(rest.Type))
                return source.Provider.CreateQuery(rest);
            return source.Provider.Execute(rest);
        }

        class NodeReplacer : ExpressionVisitor
        {
            readonly Expression _from;
            readonly Expression _to;

            internal NodeReplacer(Expression from, Expression to)
            {
                _from = from;
                _to = to;
            }

            public override Expression Visit(Expression node)
            {
                return node == _from ? _to : base.Visit(node);
            }
        }
    }
}
