/*
 * Serves settings for a product catalog group: reading its client id and secret, listing, adding
 * and deleting its authentication redirect URLs, and replacing its secret. Every public method
 * runs a security step before it reads any data, and the methods that work on one catalog group
 * load it by Guid and raise NotFoundException when none matches. Redirect URLs are listed through
 * a paged query from the query builder and deleted one at a time through their own repository. New
 * URLs and secret changes are applied to the loaded catalog group, which is then passed to the
 * save store pipeline. The SecurityService property resolves from ObjectFactory on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NHibernate;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Services;
using ZenvaLix.Services.Models;
using ZenvaLix.NHibernate.Impl.QueryBuilder;
using ZenvaLix.Security.Default;
using ZenvaLix.Settings.Models;

namespace ZenvaLix.NHibernate.Impl.Services
{
    /// <summary>
    /// Provides API access and redirect url settings for the ProductCatalogGroup entities using NHibernate.
    /// </summary>
    public class SettingsService: ISettingsService
    {
        /// <summary>
        /// The windsor controlled implementation of the ILoggingService
        /// </summary>
        [Mandatory]
        public ILoggingService LoggingService { get; set; }

        /// <summary>
        /// The product catalog group repository. Injected by Windsor.
        /// </summary>
        /// <value>
        /// The product catalog group repository.
        /// </value>
        [Mandatory]
        public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository { get; set; }

        /// <summary>
        /// Authentication redirect url repository, used to get redirect url entities
        /// </summary>
        [Mandatory] 
        public IRepository<AuthenticationRedirectUrl> RedirectUrlRepository { get; set; }

        /// <summary>
        /// The security service.
        /// </summary>
        private ISecurityService SecurityService => ObjectFactory.Instance.Resolve<ISecurityService>();
        
        /// <summary>
        /// The save store pipeline. Injected by Windsor.
        /// </summary>
        /// <value>
        /// The save store pipeline.
        /// </value>
        [Mandatory]
        public IPipeline<ProductCatalogGroup> SaveStorePipeline { get; set; }

        /// <summary>
        /// Querybuilder used to get the base hqlquery.
        /// </summary>
        /// <value>
        /// The queryable factory
        /// </value>
        public IQueryBuilder QueryBuilder { get; set; }

        /// <summary>
        /// Gets the API acces information.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns><see cref="GetApiAccessResponse"/></returns>
        public GetApiAccessResponse GetApiAccesInformation(GetApiAccessRequest request)
        {
            // The security call comes before the repository read, so its check runs before any
            // catalog data is loaded; its return value is not used here.
            this.SecurityService.CanAccessSettings();
            // Soft-deleted groups are filtered out, so a group with Deleted set is reported as not
            // found.
            var catalog = ProductCatalogGroupRepository.Select(x => x.Guid == request.ProductCatalogGroupGuid && !x.Deleted).FirstOrDefault();
            
            if (catalog is null)
            {
                throw new  NotFoundException($"The Product catalog group with GUID: {request.ProductCatalogGroupGuid} wa not found");
            }
            
            // ClientId is the requested Guid, which equals catalog.Guid because the query matched
            // on it; the secret is copied from the stored group as is.
            var result = new GetApiAccessResponse() { ClientSecret = catalog.Secret, ClientId = request.ProductCatalogGroupGuid};
            result.CreatedBy = catalog.CreatedBy;
            result.CreatedOn = catalog.CreatedOn;
            result.ModifiedBy = catalog.ModifiedBy;
            result.ModifiedOn = catalog.ModifiedOn;
            // A fixed Guid and name tag the response with its definition; the same pair is
            // returned for every catalog group.
            result.Definition = new SelectableField() {Guid = new Guid("A7DEA0DD-9E36-4324-BD88-92B8832BFDFE"), Name = "Api Access Definition" };
            return result;
        }
        
        /// <summary>
        /// Gets the redirect urls.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns><see cref="GetRedirectUrlsResponse"/></returns>
        /// <exception cref="NotFoundException">The Product catalog group with GUID: {request.ProductCatalogGroupGuid} was not found</exception>
        public GetRedirectUrlsResponse GetRedirectUrls(GetRedirectUrlsRequest request)
        {
            this.SecurityService.CanAccessSettings();
            // This uses the same lookup as GetApiAccesInformation, so a deleted group yields
            // NotFoundException here too, and no URL query is run.
            var catalog = ProductCatalogGroupRepository.Select(x => x.Guid == request.ProductCatalogGroupGuid && !x.Deleted).FirstOrDefault();
            if (catalog is null)
            {
                throw new NotFoundException($"The Product catalog group with GUID: {request.ProductCatalogGroupGuid} was not found");
            }
            
            // QueryBuilder is not marked Mandatory, but this call needs it to be set. With the
            // defaults, the query is not cacheable and uses the builder's default cache region.
            // The ordering comes before Paginate so that StartAt and Limit cut the same order each
            // time, with the highest id first.
            var redirectUrls = this.QueryBuilder.GetQuery<AuthenticationRedirectUrl>()
                                   .Where(x => x.ProductCatalog.Guid.Equals(catalog.Guid))
                                   .OrderByDescending(x => x.AuthenticationRedirectUrlId)
                                   .Paginate(request.StartAt, request.Limit);
            // Only the current page of items is mapped, and each DTO gets the same fixed
            // definition Guid and name.
            var transformedRedirectUrls = redirectUrls.Items.Select(x => new RedirectUrlDTO()
                                               {
                                                   RedirectUrl = x.Url,
                                                   Guid = x.Guid,
                                                   Definition = new SelectableField() { Guid = new Guid("39D72C45-64EB-452B-9D57-529BA258B4DF"), Name = "Redirect Url Definition" }
                                               }).ToArray();
            
            // TotalCount comes from the paging result rather than from the array, so callers can
            // page on while RedirectUrls holds only one page.
            return new GetRedirectUrlsResponse(){ RedirectUrls = transformedRedirectUrls, TotalCount = redirectUrls.TotalCount };
        }

        /// <summary>
        /// Deletes the redirect urls.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>DeleteRedirectUrlResponse</returns>
        /// <exception cref="InvalidOperationException">The Url with a Guid: {redirectUrlGuid} was not found and could not be deleted</exception>
        public DeleteRedirectUrlResponse DeleteRedirectUrl(DeleteRedirectUrlRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            this.SecurityService.CanAccessSettings();
            // Each Guid gets its own entry of status, Guid and message, so one missing URL does
            // not stop the remaining deletes.
            var results = new List<(OperationResponseStatusCode, Guid, string)>();
            foreach (var redirectUrlGuid in request.Guids)
            {
                try
                {
                    // First throws InvalidOperationException when no URL has this Guid, which the
                    // catch below reports as NotFound. Exceptions of other types leave the loop,
                    // so the results gathered so far are not returned.
                    RedirectUrlRepository.Select(x => x.Guid.Equals(redirectUrlGuid)).First().Delete();
                    // A successful entry has an empty message.
                    results.Add((OperationResponseStatusCode.Success, redirectUrlGuid, string.Empty));
                }
                catch (InvalidOperationException)
                {
                    results.Add((OperationResponseStatusCode.NotFound, redirectUrlGuid, $"The Url with a Guid: {redirectUrlGuid} was not found and could not be deleted"));
                }
                catch (UnauthorizedException e)
                {
                    // The message of the UnauthorizedException is passed through unchanged as the
                    // entry's message.
                    results.Add((OperationResponseStatusCode.Unauthorized, redirectUrlGuid, e.Message));
                }
            }
            // An empty Guids list gives an empty ResultTuple.
            return new DeleteRedirectUrlResponse(){ResultTuple = results};
        }

        public void CreateRedirectUrl(CreateRedirectUrlRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            
            this.SecurityService.CanAccessSettings();
            // RedirectUrls is fetched eagerly for the duplicate check below. FirstOrDefault runs
            // in memory after ToArray, so the SQL that joins the collection has no row limit.
            var productCatalogGroup = ProductCatalogGroupRepository.Select(s => s.Guid == request.StoreGuid)
                                                                   .FetchMany(s => s.RedirectUrls).ToArray()
                                                                   .FirstOrDefault();
            

            if (productCatalogGroup == null)
            {
                throw new NotFoundException($"Store {request.StoreGuid} could not be found");
            }

            var url = request.Body["uri"];
            if (productCatalogGroup.RedirectUrls.Any(x => x.Url.ToLower().Equals(url.ToString().ToLower())) || !Uri.TryCreate(url.ToString(), UriKind.Absolute, out _))
            {
                throw new ArgumentException($"{url} either already exists for the store or is not a valid URI");
            }
                
            // The new URL points back to its catalog group before it is added, and it is stored
            // with the caller's casing.
            productCatalogGroup.AddRedirectUrl(new AuthenticationRedirectUrl() { ProductCatalog = productCatalogGroup, Url = request.Body["uri"].ToString()});
                
            // The group is passed to the pipeline with the new URL already in its RedirectUrls.
            this.SaveStorePipeline.Execute(productCatalogGroup);
        }
        
        /// <summary>
        /// Updates the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>ProductCatalogGroup</returns>
        /// <exception cref="ArgumentNullException">request</exception>
        /// <exception cref="UnauthorizedException">User is not authorized to create api keys</exception>
        /// <exception cref="NotFoundException">Store {request.StoreGuid} could not be found</exception>
        public virtual ProductCatalogGroup Update(UpdateApiAccessRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // This method checks IsAdmin on the current user, while the other methods call
            // CanAccessSettings.
            if (!SecurityService.GetCurrentUser().IsAdmin)
            {
                throw new UnauthorizedException("User is not authorized to create api keys");
            }

            // Unlike the read methods, this lookup does not filter on Deleted.
            var store = ProductCatalogGroupRepository.Select().FirstOrDefault(s => s.Guid == request.StoreGuid);
            if (store == null)
            {
                throw new NotFoundException($"Store {request.StoreGuid} could not be found");
            }

            // Only the keys handled in UpdateBuiltInProperties change the store; everything
            // happens before the pipeline call below.
            UpdateBuiltInProperties(store, request.Body);

            SaveStorePipeline.Execute(store);

            return store;
        }

        /// <summary>
        /// Updates the built in properties.
        /// </summary>
        /// <param name="store">The store.</param>
        /// <param name="request">The request.</param>
        protected virtual void UpdateBuiltInProperties(ProductCatalogGroup store,
            Dictionary<string, JToken> request)
        {
            // The callback expects the "secret" entry to be an object with a "value" token. For
            // example, {"secret": {"value": "abc"}} sets Secret to "abc". Derived services can
            // override this method to handle more keys.
            request.Consume("secret", field =>
            {
                var secret = field["value"].ToObject<string>();
                store.Secret = secret;
            });
        }

        /// <summary>
        /// Updates the client secret.
        /// </summary>
        /// <param name="store">The store.</param>
        /// <param name="field">The field.</param>
        /// <returns>OperationResponse</returns>
        private OperationResponse UpdateClientSecret(ProductCatalogGroup store, JToken field)
        {
            var secret = field["value"].ToObject<string>();

            // Example: a 127-character secret returns a ValidationRules response and leaves Secret
            // unchanged, while 128 characters pass. With a null value the lifted comparison is
            // false, so the check passes and Secret is set to null.
            if (secret?.Length < 128)
            {
                LoggingService.Information<SettingsService>("Secret length should be a minimum 128 characters");
                // StatusCode holds the enum name as a string, not its numeric value.
                return new OperationResponse()
                    {Guid = store.Guid, Message = "Secret length should be a minimum 128 characters", StatusCode = OperationResponseStatusCode.ValidationRules.ToString()};
            }

            store.Secret = secret;

            return new OperationResponse() {Guid = store.Guid, StatusCode = OperationResponseStatusCode.Success.ToString()};
        }
    }
}
