/*
 * Catches any exception from an intercepted call and returns an XML error report in place of the
 * call's result. Intercept walks the exception and each inner exception in turn, adding one error
 * element per message under a single errors root. The document is returned as an XPathNodeIterator
 * when the method declares that return type, and as its outer XML string otherwise.
 */
using Castle.DynamicProxy;
using System;
using System.Xml;
using System.Xml.XPath;
using ZenvaLix.Xslt.Extensions;

namespace ZenvaLix.Xslt.Interceptors
{
  public class XmlExceptionInterceptor : IInterceptor
  {
    // see http://docs.castleproject.org/Default.aspx?Page=Dynamic-Proxy-and-Inline-Interception&NS=Windsor&AspxAutoDetectCookieSupport=1
    public void Intercept(IInvocation invocation)
    {
      try
      {
        invocation.Proceed();
      }
      catch (Exception ex)
      {
        XmlDocument document = new XmlDocument();
        Exception exception = ex;
        // Outer exception first: an exception with message A wrapping one with message B yields
        // <errors><error>A</error><error>B</error></errors>.
        while (exception != null)
        {
          XmlExceptionInterceptor.LoadErrorMessage(document, exception);
          exception = exception.InnerException;
        }
        if (invocation.Method.ReturnType == typeof (XPathNodeIterator))
          invocation.ReturnValue = document.GetXPathNodeIterator();
        else
          invocation.ReturnValue = document.OuterXml;
      }
    }

    private static void LoadErrorMessage(XmlDocument document, Exception exception)
    {
      XmlExceptionInterceptor.LoadErrorMessage(document, exception.Message);
    }

    private static void LoadErrorMessage(XmlDocument document, string errorMessage)
    {
      if (document == null)
        throw new ArgumentNullException("document");
      // Only the first message creates the root; later messages are appended under it.
      if (document.DocumentElement == null)
        document.AppendChild(document.CreateElement("errors"));
      XmlElement element = document.CreateElement("error");
      element.InnerText = errorMessage;
      document.DocumentElement.AppendChild(element);
    }
  }
}
