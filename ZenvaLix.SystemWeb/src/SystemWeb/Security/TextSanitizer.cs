/*
 * Implements ITextSanitizer with SanitizeInput and SanitizeOutput, each returning the given text
 * unchanged, including null.
 */
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.SystemWeb.Security
{
    public class TextSanitizer : ITextSanitizer
    {
        public string SanitizeInput(string text)
        {
            return text;
        }

        public string SanitizeOutput(string text)
        {
            return text;
        }
    }
}
