using System.Text;

namespace ZenvaLix.Umbraco.UI
{
    /// <summary>
    /// The source of a named script function, from its arguments and the lines appended to its body (the Umbraco 4/6
    /// trees' scripts: ZenvaLix.Umbraco's and the BelvoTra reporting's).
    /// </summary>
    public class JavaScriptMethod
    {
        private readonly string _methodName;
        private readonly string[] _arguments;
        private readonly StringBuilder _body = new StringBuilder();

        public JavaScriptMethod(string methodName, params string[] arguments)
        {
            _methodName = methodName;
            _arguments = arguments;
        }

        public void AppendToBody(string line)
        {
            _body.AppendLine(line);
        }

        public string GetScript()
        {
            return string.Format("function {0}({1}) {{\n{2}}}\n", _methodName, string.Join(", ", _arguments), _body);
        }
    }
}
