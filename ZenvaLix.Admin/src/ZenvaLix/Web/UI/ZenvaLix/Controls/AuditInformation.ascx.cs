/*
 * Exposes an audit entity and returns its modification date and author as strings, along with a
 * hook that sanitizes text before output. The modification helpers work only for entities that
 * also carry modification data.
 */
using System;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Content;
using ZenvaLix.Search;

namespace ZenvaLix.Web.UI.ZenvaLix.Controls
{
    public partial class AuditInformation : System.Web.UI.UserControl
    {

        public IAuditCreatedEntity Entity { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The sanitizer is resolved again on every read of this property.
        /// </summary>
        protected ITextSanitizer TextSanitizer
        {
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        protected string GetModifiedOn()
        {
            // A null Entity also fails this type test, so a missing entity gives an empty string
            // instead of an exception.
            if (!(Entity is IAuditModifiedEntity))
            {
                return "";
            }

            // The date is formatted with the default ToString of its type.
            return (Entity as IAuditModifiedEntity).ModifiedOn.ToString();
        }

        protected string GetModifiedBy()
        {
            if (!(Entity is IAuditModifiedEntity))
            {
                return "";
            }

            return (Entity as IAuditModifiedEntity).ModifiedBy;
        }

        /// <summary>
        /// Virtual so a derived control can change how text is cleaned; by default the call goes to
        /// the resolved ITextSanitizer.
        /// </summary>
        protected virtual string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
