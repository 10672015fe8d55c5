using ZenvaLix.Infrastructure;

namespace ZenvaLix.Xslt
{
    using System;
    using System.Xml;
    using System.Xml.Xsl;
    using System.Xml.XPath;
    using ZenvaLix.Xslt.Resources;
    using ZenvaLix.Xslt.Extensions;
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// The class containing all the functions, which will be available though the XslArgumentList
    /// </summary>
    public class XsltLibrary
    {
        /// <summary>
        /// This will return a new client context.  If you need to be performant, don't create too many of these, but make sure you only create 
        /// one from a thread.  The context will be fresh each time you call, and it's not guaranteed to be thread-safe.
        /// </summary>
        public static IClientContext ClientContext
        {
            // Resolved anew on every access, so each XsltLibrary member that reads ClientContext
            // twice gets two instances.
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IClientContext>(); }
        }

        public static bool InProductCatalogGroupContext
        {
            get { return ClientContext.CurrentProductCatalogGroup != null; }
        }

        public static void AssertInGroup()
        {
            // Templates call this to stop rendering when the URL matches no catalog group, rather
            // than work with a null group.
            if (ClientContext.CurrentProductCatalogGroup == null)
                throw new InvalidOperationException("Could not find any product catalog groups matching the current URL.");
        }

        #region Methods - Private

        private static void LoadErrorMessage(XmlDocument document, Exception exception)
        {
            LoadErrorMessage(document, exception.Message);
        }

        /// <summary>
        /// Creates the errors root only on first use, so repeated calls on the same document add
        /// sibling error elements under one root.
        /// </summary>
        private static void LoadErrorMessage(XmlDocument document, string errorMessage)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            if (document.DocumentElement == null)
                document.AppendChild(document.CreateElement("errors"));

            var error = document.CreateElement("error");
            // InnerText escapes markup, so messages containing angle brackets or ampersands stay
            // text.
            error.InnerText = errorMessage;

            document.DocumentElement.AppendChild(error);
        }
        #endregion Methods - Private

        #region Methods - Public

        public static XPathNodeIterator CreateErrorMessageXml(Exception ex)
        {
            var document = new XmlDocument();
            // Walks the inner-exception chain outermost first; an exception wrapping two others
            // gives three error elements in that order. A null exception gives an empty document.
            while (ex != null)
            {
                LoadErrorMessage(document, ex);
                ex = ex.InnerException;
            }

            return document.GetXPathNodeIterator();
        }

        /// <summary>
        /// This will return a nodeiterator representing an xml doucment like
        /// <errors><error>Message one</error></errors>
        /// </summary>
        /// <param name="errorMessage">The message to display.</param>
        /// <returns>An XPATH iterator.</returns>
        /// <example>
        /// Use this in xslt in the following way
        /// <xsl:variable name="error" select="uc:CreateErrorMessageXml('Error message here')" />
        /// </example>
        /// <remarks>
        /// Use the XPath Query <code>&lt;xsl:variable name="error" select="uc:GetErrorMessage()/error[1] /></code> to
        /// access the first error message in the xml node set.
        /// </remarks>
        public static XPathNodeIterator CreateErrorMessageXml(string errorMessage)
        {
            var document = new XmlDocument();

            LoadErrorMessage(document, errorMessage);

            return document.GetXPathNodeIterator();
        }

        /// <summary>
        /// This will return a nodeiterator representing an xml doucment like
        /// <errors><error>Message one</error></errors>
        /// </summary>
        /// <param name="errorMessage">The string formatted error message.</param>
        /// <param name="parameters">The paramters to inject in the formatted error message.</param>
        /// <returns>An XPATH iterator</returns>
        /// <example>
        /// Use this in xslt in the following way
        /// <xsl:variable name="error" select="uc:CreateErrorMessageXml('Error message here {0}', 'hello')" />
        /// </example>
        /// <remarks>
        /// Use the XPath Query <code>&lt;xsl:variable name="error" select="uc:GetErrorMessage()/error[1] /></code> to
        /// access the first error message in the xml node set.
        /// </remarks>
        public static XPathNodeIterator CreateErrorMessageXml(string errorMessage, params string[] parameters)
        {
            var document = new XmlDocument();

            // string.Format throws FormatException if the text has a placeholder beyond the
            // supplied parameters, such as {1} with one argument.
            LoadErrorMessage(document, string.Format(errorMessage, parameters));

            return document.GetXPathNodeIterator();
        }

        public static XPathNodeIterator CreateMessageXml(string message, params string[] parameters)
        {
            var document = new XmlDocument();

            // The formatted text is parsed as XML, unlike the error builders; markup in it becomes
            // elements, and an unescaped ampersand or angle bracket makes LoadXml throw
            // XmlException.
            document.LoadXml("<message>" + string.Format(message, parameters) + "</message>");

            return document.GetXPathNodeIterator();
        }

        /// <summary>
        /// This will return a new xml document loaded with the root node you specify.
        /// </summary>
        /// <param name="rootName">The name of the root node.</param>
        /// <returns>A new XmlDocument containing the root name node you specified.</returns>
        /// <remarks>
        /// This is best used by creating a variable in the xslt .. remember this creates a new document
        /// for each call.
        /// </remarks>
        /// <example>
        /// Use this in xslt in the following way
        /// <xsl:variable name="document" select="uc:CreateXmlDocumentWithRoot('container')" />
        /// </example>
        public static XmlDocument CreateXmlDocumentWithRoot(string rootName)
        {
            var document = new XmlDocument();

            // rootName must be a valid XML name; an empty name or one with spaces makes LoadXml
            // throw. Each call returns an independent document.
            document.LoadXml("<" + rootName + "/>");

            return document;
        }

        #endregion
    }
}
