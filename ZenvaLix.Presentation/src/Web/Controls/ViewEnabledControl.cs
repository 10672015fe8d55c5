/*
 * Base user control that binds a control to its hosting page as a typed view, with helpers for
 * sanitizers, client script registration and JSON serialization. View is read lazily from Page on
 * first access and cached. It can be read only once the control sits on a page that implements
 * TView.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Web.UI;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls
{
    public class ViewEnabledControl<TView> : UserControl where TView : class, IView
    {
        private TView _view;

        /// <summary>
        /// Resolved from the object container on every access, not cached.
        /// </summary>
        protected IHtmlSanitizer HtmlSanitizer
        {
          get { return  ObjectFactory.Instance.Resolve<IHtmlSanitizer>(); }
        }

        protected ITextSanitizer TextSanitizer
        {
          get { return  ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        public TView View
        {
            get
            {
                if (_view == null)
                {
                    if (Page == null)
                        throw new NullReferenceException("Page property of control is null. Please make sure to initialize the property using the parent page of the control.");

                    // The page itself must implement TView; a page of another type raises
                    // InvalidOperationException rather than returning null.
                    _view = Page as TView;
                    
                    if (_view == null)
                        throw new InvalidOperationException(string.Format("View property of control {0} was not of expected type {1}.", GetType().Name, typeof(TView).Name));
                }

                return _view;
            }
        }

        /// <summary>
        /// Resolved once per control instance, when the field initializer runs during construction.
        /// </summary>
        protected readonly IJavaScriptFactory JavaScriptFactory = ObjectFactory.Instance.Resolve<IJavaScriptFactory>();

        /// <summary>
        /// Uses the fixed key "refresh" under this control's type, so a second call in the same
        /// request, even with another URL, adds no second script.
        /// </summary>
        protected void RefreshEditor(string redirectUrl)
        {
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(JavaScriptFactory.ContentFrameFunction(redirectUrl)));
        }

        /// <summary>
        /// Produces a JSON array of objects; for example, one dictionary holding a=1 serializes to
        /// [{"a":"1"}].
        /// </summary>
        protected string GetJavascriptSerializedObject(IList<Dictionary<string, string>> input)
        {
            var javaScriptSerializer = new JavaScriptSerializer();

            return javaScriptSerializer.Serialize(input);
        }
    }
}
