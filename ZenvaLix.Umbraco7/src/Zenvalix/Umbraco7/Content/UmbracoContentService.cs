/*
 * Maps an Umbraco content node onto the platform's Content model after looking it up by numeric id
 * through the content service, and returns a fixed "Not found" entry pointing at /404 when no node
 * exists.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Xml.XPath;
using ZenvaLix.Content;
using umbraco;
using Umbraco.Core;
using Umbraco.Core.Models;
using Umbraco.Core.Strings;
using Umbraco.Core.Publishing;
using System.Diagnostics.CodeAnalysis;
using Umbraco.Core.IO;
using Umbraco.Core.Logging;
using Umbraco.Web;
using Umbraco.Web.Routing;
using umbraco.cms.businesslogic.web;
using umbracoContent = umbraco.cms.businesslogic.Content;

namespace ZenvaLix.Umbraco7.Content
{
    public class UmbracoContentService : IContentService
    {
        public ZenvaLix.Content.Content GetContent(string contentId)
        {
      var mediaId = 0;
      // A non-numeric id throws here instead of returning the "Not found" entry.
      if (!Int32.TryParse(contentId, out mediaId))
      {
        throw new InvalidOperationException("contentId is not an int. Umbraco only supports ints for content ids.");
      }
      var content = ApplicationContext.Current.Services.ContentService.GetById(Convert.ToInt32(mediaId));
      // The missing-node result keeps the caller's id and an empty icon, so callers get an object
      // rather than null.
      if (content == null)
        return new ZenvaLix.Content.Content { Id = contentId, Name = "Not found", Url = "/404", Icon = string.Empty };


      // The URL comes from library.NiceUrl for the parsed id, and the icon comes from the node's
      // content type.
      return new ZenvaLix.Content.Content { Id = contentId, Name = content.Name, Url = library.NiceUrl(mediaId), Icon = content.ContentType.Icon };
        }
    }
}
