/*
 * Escapes text for use inside XML by turning ampersands, quotes, apostrophes and angle brackets
 * into entities.
 */
namespace ZenvaLix.Transactions.Payments.Common
{
    public static class XmlHelper
    {
        public static string ConvertToValidXmlText(string xml)
        {
            // Ampersands are handled first; otherwise the & in the entities added below would be
            // escaped again.
            xml = ReplaceAmpersand(xml);
            xml = xml.Replace("\"", "&quot;");
            xml = xml.Replace("'", "&apos;");
            xml = xml.Replace("<", "&lt;");
            xml = xml.Replace(">", "&gt;");
            return xml;
        }

        private static string ReplaceAmpersand(string s)
        {
            // Existing "&amp;" is parked under a marker so it is not doubled. For example,
            // "a&amp;b&c" becomes "a&amp;b&amp;c".
            s = s.Replace("&amp;", "THISTEXTISNEVERFOUNDINANXMLTEXT");
            s = s.Replace("&", "&amp;");
            s = s.Replace("THISTEXTISNEVERFOUNDINANXMLTEXT", "&amp;");
            return s;
        }
    }
}
