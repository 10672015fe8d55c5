/*
 * Builds the source text of a named JavaScript function from its argument names and from body
 * lines appended one at a time.
 */
namespace ZenvaLix.Umbraco7.UI
{
    using System.Text;

    public class JavaScriptMethod
    {
        public string MethodName { get; set; }

        public string[] Arguments { get; set; }

        protected StringBuilder BodyBuilder { get; set; }

        public string Body
        {
            get
            {
                // A null or empty builder counts as no body.
                if(BodyBuilder == null || BodyBuilder.Length == 0)
                {
                    return string.Empty;
                }

                return BodyBuilder.ToString();
            }
        }

        public JavaScriptMethod(string methodName, params string[] arguments)
        {
            MethodName = methodName;
            Arguments = arguments;

            BodyBuilder = new StringBuilder();
        }

        public void AppendToBody(string line)
        {
            BodyBuilder.AppendLine(line);
        }

        public virtual string GetScript()
        {
            string methodDefinition = "function {0}({1}) {2}\n";
            string argumentsString = string.Join(", ", Arguments);
            string body = BodyBuilder.ToString();

            // The braces are passed as an argument rather than written into the format string,
            // where string.Format would read them as placeholders. Example: name f, arguments a
            // and b, and one appended line x(); give function f(a, b) {, then x();, then a blank
            // line, then }, because AppendLine already ends each line.
            return string.Format(methodDefinition, MethodName, argumentsString, "{\n" + body + "\n}");
        }
    }
}
