/*
 * Sends templated HTML e-mails for a named e-mail type. Send first checks that the type exists and
 * that the profile has content for the current culture. It then downloads the body by requesting
 * the content's URL, resolved against the current HTTP request, with the template parameters as a
 * query string. It fills {key} tokens in the subject, adds the profile's sender, CC and BCC, and
 * hands the message to SmtpClient. Because the body comes from a web request, Send needs a live
 * HttpContext; the Debug flag only adds log lines.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Mail;
using System.Net;
using System.Net.Configuration;
using System.Text;
using System.Web;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Transactions
{
    public class EmailService : IEmailService
    {
        private readonly IRepository<EmailType> _emailTypeRepository;
        private readonly IContentService _contentService;
        private readonly ILoggingService _loggingService;

        /// <summary>
        /// When true, the SMTP send and the full content URL are written to the logging service.
        /// </summary>
        public bool Debug { get; set; }

        public EmailService(IContentService contentService, IRepository<EmailType> emailTypeRepository, ILoggingService loggingService)
        {
            _emailTypeRepository = emailTypeRepository;
            _contentService = contentService;
            _loggingService = loggingService;
        }


        /// <summary>
        /// Throws ConfigurationErrorsException when no EmailType has the given name, or when the
        /// profile yields no content, or content with a blank ContentId, for the current culture;
        /// otherwise returns that content.
        /// </summary>
        protected virtual EmailContent GetEmailContentInternal(ILocalizationContext localizationContext, EmailProfile profile, string emailTypeName, MailAddress to, IDictionary<string, string> templateParameters)
        {
            if (!_emailTypeRepository.Select().Any(x => x.Name == emailTypeName))
            {
                throw new ConfigurationErrorsException(
                    string.Format("Could not find an e-mail type named '{0}'. Please make sure that Settings -> E-mails -> Types contains a type called '{0}'.",
                                  emailTypeName));
            }

            // The template is chosen by type name and the context's current culture code, and the
            // error below names both when none is found.
            var emailContent = profile.GetContent(emailTypeName, localizationContext.CurrentCultureCode);

            if(emailContent == null || string.IsNullOrWhiteSpace(emailContent.ContentId))
            {
                throw new ConfigurationErrorsException(string.Format(
                    "No template configured for e-mail profile '{2}' of type '{0}' and culture '{1}' are selected. Make sure that e-mail profile '{2}' in Settings -> E-mails -> Profiles has a template configured for e-mail type '{0}' and language '{1}'.", emailTypeName,
                    localizationContext.CurrentCultureCode, profile.Name));
            }

            return emailContent;
        }

        /// <summary>
        /// Returns the downloaded HTML body as it was sent. Exceptions from the lookups, the
        /// download or SMTP reach the caller.
        /// </summary>
        public virtual string Send(ILocalizationContext localizationContext, EmailProfile profile, string emailTypeName, MailAddress to, IDictionary<string, string> templateParameters)
        {
            var emailContent = GetEmailContentInternal(localizationContext, profile, emailTypeName, to, templateParameters);

            // The ContentId leads to CMS content whose Url supplies the body; a null result is
            // treated as a configuration error.
            var cmsContent = _contentService.GetContent(emailContent.ContentId);

            if(cmsContent == null)
            {
                throw new ConfigurationErrorsException(string.Format(
                    "Cannot find content with Id: '{0}'. Make sure that a content with id: '{0}' exists or make sure a template is configured for e-mail type '{1}' on profile '{2}'.",
                                                                    emailContent.ContentId, emailTypeName, profile.Name));
            }

            // Sender name, from address, CC and BCC come from the profile's settings for this
            // content's e-mail type.
            var profileInformation = profile.GetProfileInformation(emailContent.EmailType);

            string content = GetContent(templateParameters, cmsContent);
            
            var from = new MailAddress(profileInformation.FromAddress, profileInformation.FromName);

            string subject = FormatSubject(emailContent.Subject, templateParameters);
            var mailMessage = new MailMessage(from, to)
            {
                IsBodyHtml = true,
                Subject = subject,
                Body = content
            };

            // CC and BCC are comma-separated lists, and each entry is trimmed before it is added,
            // so a space after a comma does no harm; a null or empty setting adds nobody.
            var cc = !String.IsNullOrEmpty(profileInformation.CcAddress) ? profileInformation.CcAddress.Split(',') : new string[0];

            var bcc = !String.IsNullOrEmpty(profileInformation.BccAddress) ? profileInformation.BccAddress.Split(',') : new string[0];

            foreach (var ccAddress in cc)
                mailMessage.CC.Add(ccAddress.Trim());

            foreach (var bccAddress in bcc)
                mailMessage.Bcc.Add(bccAddress.Trim());

            // Sending happens before the body is returned, so an SMTP failure throws and nothing
            // is returned.
            SendEmailInternal(mailMessage);
            return content;
        }

        /// <summary>
        /// Uses an SmtpClient with configuration defaults, except that a pickup-directory delivery
        /// method is copied over explicitly.
        /// </summary>
        protected virtual void SendEmailInternal(MailMessage message)
        {
            if (Debug)
            {
                _loggingService.Log<EmailService>("Sending mail through SMTP server.");
            }

            var client = new SmtpClient();
            // Mono's SmtpClient leaves the delivery method of system.net/mailSettings/smtp unread; it is taken from there as .NET takes it,
            // a relative pickup folder being the site's.
            var smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            if (smtp != null && smtp.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
            {
                client.DeliveryMethod = smtp.DeliveryMethod;
                // Path.Combine joins a relative pickup folder to the application base directory
                // and returns an absolute one unchanged.
                client.PickupDirectoryLocation = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, smtp.SpecifiedPickupDirectory.PickupDirectoryLocation);
            }

            client.Send(message);
        }

        /// <summary>
        /// Builds an absolute URL from the content's Url, appends the template parameters as a
        /// query string, downloads it and decodes the bytes as UTF-8.
        /// </summary>
        protected virtual string GetContent(IDictionary<string, string> templateParameters, Content.Content cmsContent)
        {
            Uri url = new Uri(cmsContent.Url, UriKind.RelativeOrAbsolute);
            // A relative content Url is resolved against the incoming request's URL, so this needs
            // HttpContext.Current; an absolute Url is kept as it is.
            Uri uri = new Uri(HttpContext.Current.Request.Url, url);
            
            WebClient webClient = new WebClient();

            string fullUrl = uri.AbsoluteUri + BuildQueryStringParameters(templateParameters);

            if (Debug)
            {
                _loggingService.Log<EmailService>("Getting content for email with URL: " + fullUrl);
            }

            byte[] data;
            try
            {
                data = webClient.DownloadData(fullUrl);
            }
            catch (Exception ex)
            {
                // Any download failure is wrapped with the full URL, query string included.
                throw new Exception("Could not read email content from the url: " + fullUrl, ex);
            }

            return new UTF8Encoding().GetString(data);
        }

        /// <summary>
        /// Replaces each {Key} token with its value: with OrderNumber mapped to 1001, "Order
        /// {OrderNumber}" becomes "Order 1001". Matching is case-sensitive and tokens with no
        /// matching key stay in the text.
        /// </summary>
        protected virtual string FormatSubject(string rawSubject, IDictionary<string, string> templateParameters)
        {
            StringBuilder builder = new StringBuilder(rawSubject);

            foreach (var parameter in templateParameters)
            {
                builder.Replace("{" + parameter.Key + "}", parameter.Value);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Produces "?k1=v1&amp;k2=v2" with values URL-encoded and keys appended as given; an empty
        /// dictionary yields an empty string, so the URL gets no query.
        /// </summary>
        protected virtual string BuildQueryStringParameters(IDictionary<string, string> parameters)
        {
            StringBuilder builder = new StringBuilder();

            foreach (var parameter in parameters)
            {
                // The first pair opens the query with "?", and every later pair is joined with
                // "&".
                if (builder.Length == 0)
                {
                    builder.AppendFormat("?{0}={1}", parameter.Key, HttpContext.Current.Server.UrlEncode(parameter.Value));
                }
                else
                {
                    builder.AppendFormat("&{0}={1}", parameter.Key, HttpContext.Current.Server.UrlEncode(parameter.Value));
                }
            }

            return builder.ToString();
        }
    }
}
