/*
 * Escapes the five XML special characters in text. Ampersands go first so that the & in entities
 * added by later steps is not escaped again.
 */
using System;

namespace ZenvaLix.Transactions.Payments.Common
{
    public static class XmlHelper
    {
        public static string ConvertToValidXmlText(string xml)
        {
            xml = ReplaceAmpersand(xml);
            xml = xml.Replace("\"", "&quot;");
            xml = xml.Replace("'", "&apos;");
            xml = xml.Replace("<", "&lt;");
            xml = xml.Replace(">", "&gt;");

            return xml;
        }

        private static string ReplaceAmpersand(string s)
        {
            // If already encoded.
            s = s.Replace("&amp;", "THISTEXTISNEVERFOUNDINANXMLTEXT");
            // Existing &amp; is parked under the marker so it is not doubled, e.g. "a &amp; b & c"
            // becomes "a &amp; b &amp; c".
            s = s.Replace("&", "&amp;");
            s = s.Replace("THISTEXTISNEVERFOUNDINANXMLTEXT", "&amp;");
            return s;
        }
    }
}
