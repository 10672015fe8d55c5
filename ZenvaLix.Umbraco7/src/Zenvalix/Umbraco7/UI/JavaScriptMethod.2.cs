/*
 * Builds the source text of a JavaScript function from a name, argument names and body lines
 * appended one at a time, wrapping the body in braces when the script is requested.
 */
using System.Linq;
using System.Text;

namespace ZenvaLix.Umbraco7.UI
{
    public class JavaScriptMethod
    {
        public string MethodName { get; set; }
        public string[] Arguments { get; set; }
        protected StringBuilder BodyBuilder { get; set; }

        public string Body
        {
            // Empty string rather than null when nothing has been appended.
            get { return (BodyBuilder != null && BodyBuilder.Length > 0) ? BodyBuilder.ToString() : string.Empty;  }
        }

        public JavaScriptMethod(string methodName, params string[] arguments)
        {
            this.MethodName = methodName;
            this.Arguments = arguments;

            this.BodyBuilder = new StringBuilder();
        }


        public void AppendToBody(string line)
        {
            BodyBuilder.AppendLine(line);
        }

        public virtual string GetScript()
        {
            var format = "function {0}({1}) {2}\n";
            var argumentsString = string.Join(", ", Arguments);
            var bodyString = BodyBuilder.ToString();

            // Braces go in as an argument because literal ones in the format would need escaping;
            // name "f", arguments "a" and "b" and line "x();" give "function f(a, b) {", "x();", a
            // blank line, then "}".
            return string.Format(format, MethodName, argumentsString, "{\n" + bodyString + "\n}");


        }
    }
}
