/*
 * Implements IHtmlSanitizer by handing HTML to a default-configured Ganss.Xss sanitizer that each
 * instance owns.
 */
using ZenvaLix.Security;

namespace ZenvaLix.Sanitization
{
    public class HtmlSanitizer: IHtmlSanitizer
    {
        public string Sanitize(string html)
        {
            return _htmlSanitizer.Sanitize(html);
        }

        private Ganss.Xss.HtmlSanitizer _htmlSanitizer = new Ganss.Xss.HtmlSanitizer();
    }
}
