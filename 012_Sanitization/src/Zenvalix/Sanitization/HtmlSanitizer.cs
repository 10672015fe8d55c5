using ZenvaLix.Security;

namespace ZenvaLix.Sanitization
{
    public class HtmlSanitizer: IHtmlSanitizer
    {
        public string Sanitize(string html)
        {
            // Uses the library's default allow-list of tags and attributes, one instance per
            // wrapper.
            return _htmlSanitizer.Sanitize(html);
        }

        private Ganss.XSS.HtmlSanitizer _htmlSanitizer = new Ganss.XSS.HtmlSanitizer();
    }
}
