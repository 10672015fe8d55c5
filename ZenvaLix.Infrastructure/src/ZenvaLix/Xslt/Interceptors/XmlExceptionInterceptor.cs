/*
 * Intercepts proxied calls and, when one throws, swallows the exception and returns an XML
 * document of its messages instead. Each message in the inner-exception chain becomes an error
 * element under an errors root, with the outermost first. The result is an XPathNodeIterator over
 * that document when the method declares that return type, and the document's outer XML string
 * otherwise.
 */
#region

using System;
using System.Xml;
using System.Xml.XPath;
using Castle.DynamicProxy;
using ZenvaLix.Xslt.Extensions;

#endregion

namespace ZenvaLix.Xslt.Interceptors
{
    /// <summary>
    /// Catches any exceptions thrown by the XSLT wrapper methods.
    /// </summary>
    public class XmlExceptionInterceptor : IInterceptor
    {
        #region Public Methods and Operators

        public void Intercept(IInvocation invocation)
        {
            try
            {
                invocation.Proceed();
            }
            catch (Exception ex)
            {
                var document = new XmlDocument();

                var e = ex;
                // For example, a wrapper with one inner exception yields
                // <errors><error>outer</error><error>inner</error></errors>.
                while (e != null)
                {
                    LoadErrorMessage(document, e);
                    e = e.InnerException;
                }

                if (invocation.Method.ReturnType == typeof(XPathNodeIterator))
                {
                    invocation.ReturnValue = document.GetXPathNodeIterator();
                }
                else
                {
                    // Any other return type receives the XML string, e.g.
                    // <errors><error>message</error></errors>.
                    invocation.ReturnValue = document.OuterXml;
                }
            }
        }

        #endregion

        #region Methods

        private static void LoadErrorMessage(XmlDocument document, Exception exception)
        {
            LoadErrorMessage(document, exception.Message);
        }

        private static void LoadErrorMessage(XmlDocument document, string errorMessage)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // The root is created only for the first message, so later messages go under the same
            // errors element.
            if (document.DocumentElement == null)
            {
                document.AppendChild(document.CreateElement("errors"));
            }

            var errorElement = document.CreateElement("error");
            // InnerText escapes markup characters, so a message that contains < or & keeps the
            // document well-formed.
            errorElement.InnerText = errorMessage;

            // ReSharper disable PossibleNullReferenceException - The document element couldn't be null
            document.DocumentElement.AppendChild(errorElement);

            // ReSharper restore PossibleNullReferenceException
        }

        #endregion
    }
}
