/*
 * Adapts Umbraco 4 domain, media and content records to the application's Domain type and URL
 * lookups. Domains are listed by querying the umbracoDomains table directly, using a connection
 * string resolved from configuration. Each row id is then reloaded through Umbraco's own Domain
 * class and converted with its culture. Image URLs come from a media item's umbracoFile property,
 * and content URLs come from Umbraco's NiceUrl.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure.Configuration;
using umbraco;
using umbraco.cms.businesslogic.media;
using umbraco.cms.businesslogic.web;

namespace ZenvaLix.Umbraco.Content
{
    public class ContentService : IImageService, IDomainService, IContentService
    {
        private readonly CommerceConfigurationProvider _commerceConfigurationProvider;

        public ContentService(CommerceConfigurationProvider commerceConfigurationProvider)
        {
            _commerceConfigurationProvider = commerceConfigurationProvider;
        }

        public IEnumerable<Domain> GetDomains()
        {
            var domains = new List<Domain>();
            using (SqlConnection connection = new SqlConnection(GetConnectionString()))
            {
                SqlCommand command = new SqlCommand("select id, domainName from umbracoDomains",
                                                    connection);
                connection.Open();

                // CloseConnection ties the connection to the reader's lifetime, and the enclosing
                // using block still disposes the connection after the loop.
                SqlDataReader reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                while (reader.Read())
                {

                    // Only the id is read from each row; name and language come from the Umbraco
                    // Domain object built from that id.
                    umbraco.cms.businesslogic.web.Domain umbracoDomain = GetUmbracoDomainInstance((int)reader["id"]);
                    domains.Add(CreateDomain(umbracoDomain));

                }
            }
            // Longest names come first, so a 12-character name precedes a 7-character one; equal
            // lengths keep query order because OrderByDescending is stable.
            return domains.OrderByDescending(x => x.DomainName.Length);
        }

        public Domain GetDomain(int domainId)
        {
            umbraco.cms.businesslogic.web.Domain umbracoDomain = GetUmbracoDomainInstance(domainId);
            return CreateDomain(umbracoDomain);
        }

        public string GetImageUrl(string id)
        {
            int contentId;
            // A non-numeric id yields null here, not the not-found image path returned for missing
            // media.
            if (!int.TryParse(id, out contentId)) return null;
            Media media = null;
            try
            {
                media = new Media(contentId);
                // If the property or its value is absent, the resulting NullReferenceException is
                // caught below and the placeholder path is returned.
                return media.getProperty("umbracoFile").Value.ToString();
            }
            catch (ArgumentException)
            {
                return "~/umbraco/images/umbraco/image_not_found.jpg";
            }
            catch (NullReferenceException)
            {
                return "~/umbraco/images/umbraco/image_not_found.jpg";
            }
        }

        public Domain GetDomain(string domainName)
        {
            umbraco.cms.businesslogic.web.Domain umbracoDomain = GetUmbracoDomainInstance(domainName);
            // Null signals an unknown name, as GetUmbracoDomainInstance returns null when Exists
            // is false.
            if (umbracoDomain == null) return null;

            return CreateDomain(umbracoDomain);
        }

        private static Domain CreateDomain(umbraco.cms.businesslogic.web.Domain domain)
        {
            // The numeric id is turned into a string; an unrecognised CultureAlias makes the
            // CultureInfo constructor throw, which is not caught here.
            return new Domain(domain.Id.ToString(), domain.Name,
                              new CultureInfo(domain.Language.CultureAlias));
        }

        public string GetContentUrl(string contentHiveId)
        {
            int umbracoContentId;
            // Unlike GetImageUrl, a non-integer id here throws rather than returning null.
            if (!int.TryParse(contentHiveId, out umbracoContentId))
                throw new InvalidOperationException("contentId is not an int. Umbraco 4 only supports ints for content ids.");

            return library.NiceUrl(umbracoContentId);
        }

        private static umbraco.cms.businesslogic.web.Domain GetUmbracoDomainInstance(int id)
        {
            return new umbraco.cms.businesslogic.web.Domain(id);
        }

        private static umbraco.cms.businesslogic.web.Domain GetUmbracoDomainInstance(string domainName)
        {
            // The Exists check lets callers get null for an unknown name instead of building a
            // Domain for it.
            if (!umbraco.cms.businesslogic.web.Domain.Exists(domainName)) return null;

            return new umbraco.cms.businesslogic.web.Domain(domainName);
        }

        /// <summary>
        /// Gets the connection string used by Umbraco. It will try to lookup in
        /// in sequence:
        /// 
        /// * The AppSetting named umbracoDbDSN
        /// * The ConnectionString named umbracoDbDSN
        /// * The first ConnectionString in the list
        /// </summary>
        private string GetConnectionString()
        {

            string umbracoConnectionString = ConfigurationManager.AppSettings["umbracoDbDSN"];
            if (string.IsNullOrWhiteSpace(umbracoConnectionString))
            {
                // if no dynamic connection string binding has been setup then try name of umbracoDbDSN
                ConnectionStringSettings connectStrSettings =
                    ConfigurationManager.ConnectionStrings["umbracoDbDSN"];

                // A missing entry leaves the value empty so the next fallback runs.
                if (connectStrSettings != null)
                    umbracoConnectionString = connectStrSettings.ConnectionString;
            }

            // This also runs when the named entry exists but holds only whitespace.
            if (string.IsNullOrWhiteSpace(umbracoConnectionString))
            {
                // if still nothing then take the first connection string
                ConnectionStringSettings firstConnStrSettings = ConfigurationManager.ConnectionStrings.Count >= 1 ?
                    ConfigurationManager.ConnectionStrings[0] : null;

                // Reached only when the connectionStrings collection is empty.
                if (firstConnStrSettings == null)
                    throw new ConfigurationErrorsException(string.Format("Could not locate Umbraco connection string. Tried appSettings key \"{0}\", connectionStrings key \"{0}\", and first available connection string in connectionStrings element. Please add a connection string to the connection strings element or specific a connection string instead of (auto) value in runtimeConfiguration for zenvaLix.", "umbracoDbDSN"));

                umbracoConnectionString = firstConnStrSettings.ConnectionString;

            }

            // zenvaLix does not allow for the datalayer keyword.
            // therefor if it is present, we remove it
            return RemoveDatalayerPartIfPresent(umbracoConnectionString);
        }

        private string RemoveDatalayerPartIfPresent(string connectionString)
        {
            // The builder parses the string into case-insensitive key/value pairs, so "datalayer"
            // matches regardless of casing.
            var connectionStringBuilder = new DbConnectionStringBuilder
            {
                ConnectionString = connectionString
            };

            // Remove is a no-op when the key is absent, so strings without it pass through.
            connectionStringBuilder.Remove("datalayer");

            // The builder rebuilds the string from the remaining pairs, so "datalayer=X;server=Y"
            // comes back as "server=Y".
            return connectionStringBuilder.ConnectionString;
        }
    }
}
