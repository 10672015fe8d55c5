/*
 * Leaves input text unchanged and HTML-encodes it only on output.
 */
using System.Web;
using System.Web.Security.AntiXss;
using ZenvaLix.Security;

namespace ZenvaLix.Sanitization
{
    public class TextSanitizer : ITextSanitizer
    {
        public string SanitizeInput(string text)
        {
            return text;
        }

        public string SanitizeOutput(string text)
        {
            // Passing false selects numeric character references instead of named entities.
            return AntiXssEncoder.HtmlEncode(text, false);
        }
    }
}
