/*
 * Resolves a content id string to a ZenvaLix Content record through Umbraco's content service. The
 * record takes its name and icon from the stored item and its URL from umbraco.library.NiceUrl.
 */
using System;
using Umbraco.Core;
using ZenvaLix.Content;

namespace ZenvaLix.Umbraco7.Content
{
    public class UmbracoContentService : IContentService
    {
        public ZenvaLix.Content.Content GetContent(string contentId)
        {
            int iContentId;
            // Non-integer ids are rejected before any lookup is made.
            if (!int.TryParse(contentId, out iContentId))
            {
                throw new InvalidOperationException("contentId is not an int. Umbraco only supports ints for content ids.");
            }

            var content = ApplicationContext.Current.Services.ContentService
                                                      .GetById(Convert.ToInt32(iContentId));

            if (content == null)
            {
                // A missing item gives a placeholder record that points to "/404" instead of null,
                // so callers can read Url directly.
                return new ZenvaLix.Content.Content { Id = contentId, Name = "Not found", Url = "/404", Icon = "" };
            }


            return new ZenvaLix.Content.Content
                       {
                           Id = contentId,
                           Name = content.Name,
                           Url = umbraco.library.NiceUrl(iContentId),
                           Icon = content.ContentType.Icon
                       };
        }
    }
}
