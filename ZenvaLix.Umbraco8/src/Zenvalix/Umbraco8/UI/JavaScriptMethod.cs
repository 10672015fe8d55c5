/*
 * Builds the source of a named JavaScript function. Arguments given at construction are joined
 * with commas, and lines appended to the body are wrapped in braces by GetScript.
 */
using System.Text;

namespace ZenvaLix.Umbraco8.UI
{
    public class JavaScriptMethod
    {
        public string MethodName { get; set; }
        public string[] Arguments { get; set; }
        protected StringBuilder BodyBuilder { get; set; }

        public string Body
        {
            get
            {
                if (BodyBuilder == null || BodyBuilder.Length == 0)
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
            const string methodTemplate = "function {0}({1}) {2}\n";
            string arguments = string.Join(", ", Arguments);
            string methodBody = BodyBuilder.ToString();

            // For name "init", arguments "a" and "b" and one appended line "x();", the result is
            // "function init(a, b) {\n" + "x();" + Environment.NewLine + "\n}\n". With no
            // arguments the parentheses stay empty.
            return string.Format(methodTemplate, MethodName, arguments, "{\n" + methodBody + "\n}");
        }
    }
}
