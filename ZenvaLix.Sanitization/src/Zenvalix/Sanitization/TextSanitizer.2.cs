/*
 * Implements ITextSanitizer: input text passes through unchanged, and output text is HTML-encoded
 * by AntiXssEncoder before being returned.
 */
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
            return AntiXssEncoder.HtmlEncode(text, false);
        }
    }
}
