/*
 * Implements IHtmlSanitizer by passing each HTML string to one default-configured Ganss.XSS
 * sanitizer reused across calls.
 */
using Ganss.XSS;
using ZenvaLix.Security;

namespace ZenvaLix.Sanitization
{
    public class HtmlSanitizer : IHtmlSanitizer
    {
        private readonly Ganss.XSS.HtmlSanitizer _htmlSanitizer = new Ganss.XSS.HtmlSanitizer();
        public string Sanitize(string html)
        {
            return _htmlSanitizer.Sanitize(html);
        }
    }
}
