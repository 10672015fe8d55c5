/*
 * Implements IHtmlSanitizer; Sanitize returns the given HTML string unchanged.
 */
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.SystemWeb.Security
{
    public class HtmlSanitizer : IHtmlSanitizer
    {
        public string Sanitize(string html)
        {
            return html;
        }
    }
}
