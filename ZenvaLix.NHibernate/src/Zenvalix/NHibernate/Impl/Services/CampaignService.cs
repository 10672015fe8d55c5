/*
 * Serves campaign requests: creating, reading, paging, updating and deleting campaigns, and
 * mapping them to CampaignResponse objects. Creation and deletion go through the injected
 * pipelines. Update only changes the campaign's fields from a JSON body, and it routes priority
 * changes through the sort priority service. Store (product catalog group) links are resolved from
 * the repository by GUID, and listing is limited to what the current user's catalog groups allow.
 * Status and store lists in responses are computed at mapping time against the system clock.
 */
namespace ZenvaLix.NHibernate.Impl.Services
{
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Extensions;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Infrastructure.Runtime;
    using ZenvaLix.Marketing;
    using ZenvaLix.Marketing.Models;
    using ZenvaLix.NHibernate.Impl.QueryBuilder;
    using ZenvaLix.Pipelines;
    using ZenvaLix.Security;
    using ZenvaLix.Security.Marketing;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NewtonJson = Newtonsoft.Json;

    public class CampaignService : ICampaignService
    {
        [Mandatory]
        public IPipeline<Campaign> DeleteCampaignPipeline { get; set; }

        [Mandatory]
        public IPipeline<Campaign> SaveCampaignPipeline { get; set; }

        [Mandatory]
        public IRepository<Campaign> CampaignRepository { get; set; }

        [Mandatory]
        public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository { get; set; }

        [Mandatory]
        public IQueryBuilder QueryBuilder { get; set; }

        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public ISortPriorityService PriorityService { get; set; }

        [Mandatory]
        public ISystemClock SystemClock { get; set; }

        public virtual void Delete(DeleteCampaignRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            DeleteCampaignPipeline.Execute(request.Campaign);
        }

        public CampaignResponse Get(GetCampaignRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("The requested model can't be null");
            }

            // A null Campaign on the request maps to a null response.
            return MapTo(request.Campaign);
        }

        public Campaign Create(CreateCampaignRequest request)
        {
            // Only non-deleted groups are found, so a deleted or unknown GUID leaves the counts
            // unequal; a GUID repeated in the request does too.
            var stores = GetStoresByGuid(request.Stores);
            if (stores.Count != request.Stores.Count)
            {
                var storeGuidsFound = stores.Select(s => s.Guid);
                var storeGuidsNotFound = request.Stores.Where(g => !storeGuidsFound.Contains(g));
                var storeGuidsJoined = string.Join(", ", storeGuidsNotFound);

                throw new ValidationException($"You don't have access to the following stores: {storeGuidsJoined}.");
            }
            // Names are compared case-insensitively against non-deleted campaigns only, so a
            // deleted campaign's name can be reused.
            var lowerCasedName = request.Name.ToLowerInvariant();
            if (CampaignRepository
                .Select(c => c.Name.ToLowerInvariant() == lowerCasedName && !c.Deleted).Any())
            {
                throw new ValidationException("Name has to be unique");
            }

            // Priority starts at 0, a value the campaign normalization query treats as needing
            // renumbering into a proper position.
            var campaign = new Campaign
            {
                Name = request.Name,
                StartsOn = request.StartDate,
                EndsOn = request.EndDate,
                ProductCatalogGroups = stores,
                Priority = 0
            };

            SaveCampaignPipeline.Execute(campaign);

            return campaign;
        }

        public virtual GetAllCampaignsResponse GetAll(GetAllCampaignsRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("The requested model can't be null");
            }
            if (request.CultureInfo == null)
            {
                throw new ArgumentNullException("The 'culture info' cannot be null.");
            }
            if (request.Start < 0)
            {
                throw new ArgumentNullException("The 'start at' cannot be below 0.");
            }
            if (request.Limit < 1)
            {
                throw new ArgumentNullException("The 'limit' cannot be below 1.");
            }
            //data security filter
           var canAccessAllCatalogGroups = SecurityService.CanAccessAllProductCatalogGroups();
            var campaigns = QueryBuilder.GetQuery<Campaign>().Where(x => !x.Deleted);
            // Users limited to some catalog groups see campaigns linked to at least one of their
            // groups, plus campaigns with no groups at all. Users with no groups of their own get
            // the empty response without any campaign query.
            if (!canAccessAllCatalogGroups)
            {
                var productCatalogGroupIds = SecurityService.GetProductCatalogGroups().Select(pcg => pcg.Id);
                if (!productCatalogGroupIds.Any())
                {
                    return GetAllCampaignsResponse.Empty;
                }
                campaigns = campaigns
                    .Where(c => !c.ProductCatalogGroups.Any() || (c.ProductCatalogGroups.Any(pcg => productCatalogGroupIds.Contains(pcg.ProductCatalogGroupId))));
            }
            // Results are ordered by ascending Priority before paging, so Start and Limit index
            // into the priority order; TotalCount comes from the paginated result.
            var results = campaigns
                .OrderBy(campaign => campaign.Priority)
                .Paginate(request.Start, request.Limit);

            return new GetAllCampaignsResponse
            {
                TotalCount = results.TotalCount,
                Campaigns = results.Items.Select(c => MapTo(c)).ToArray()
            };
        }

        /// <summary>
        /// Applies the body's fields to the given campaign and returns the same instance; this
        /// method itself makes no save call.
        /// </summary>
        public virtual Campaign Update(UpdateCampaignRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("The request cannot be null.");
            }
            if (request.Campaign == null)
            {
                throw new ArgumentNullException("The campaign cannot be null.");
            }
            UpdateBuiltInProperties(request.Campaign, request.Body);

            return request.Campaign;
        }

        /// <summary>
        /// Returns the non-deleted catalog groups whose Guid appears in the given collection;
        /// unknown GUIDs are simply absent from the result.
        /// </summary>
        private ICollection<ProductCatalogGroup> GetStoresByGuid(IReadOnlyCollection<Guid> productCatalogGroups)
        {

            return ProductCatalogGroupRepository.Select()
                .Where(x => !x.Deleted && productCatalogGroups.Contains(x.Guid))
                .ToList();
        }

        /// <summary>
        /// Lists the campaign's own non-deleted stores as name/GUID pairs. When it has none (null,
        /// empty or all deleted), every non-deleted store is listed instead, matching GetAll, where
        /// a campaign without stores is visible to all users.
        /// </summary>
        private IReadOnlyList<KeyValuePair<string, Guid>> GetStores(ICollection<ProductCatalogGroup> productCatalogGroups)
        {
            if (productCatalogGroups != null)
            {
                if (productCatalogGroups.Any(x => !x.Deleted))
                {
                    return productCatalogGroups.Where(x => !x.Deleted).Select(pcg => new KeyValuePair<string, Guid>(pcg.Name, pcg.Guid)).ToArray();
                }
            }

            return ProductCatalogGroupRepository.Select()
                 .Where(x => !x.Deleted)
                 .Select(group => new KeyValuePair<string, Guid>(group.Name, group.Guid))
                 .ToArray();
        }

        /// <summary>
        /// Both bounds are inclusive and compared with the current UTC time, which is why
        /// UpdateBuiltInProperties only accepts UTC dates.
        /// </summary>
        private bool IsDateTimeInRange(DateTime startDate, DateTime endDate)
        {
            var now = SystemClock.UtcNow.UtcDateTime;
            return now >= startDate && now <= endDate;
        }

        private CampaignResponse MapTo(Campaign campaign)
        {
            if (campaign == null)
            {
                return null;
            }

            // A missing Priority is reported as 0, and Definition carries the same fixed GUID and
            // name for every campaign.
            var response = new CampaignResponse()
            {
                CreatedBy = campaign.CreatedBy,
                CreatedOn = campaign.CreatedOn,
                ModifiedBy = campaign.ModifiedBy,
                ModifiedOn = campaign.ModifiedOn,
                Definition = new SelectableField { Guid = new Guid("044B3896-BE2F-4B94-A800-4D7BE832548E"), Name = "CampaignDefinition" },
                Guid = campaign.Guid,

                Name = campaign.Name,
                Priority = campaign.Priority.GetValueOrDefault(),
                StartDate = campaign.StartsOn,
                EndDate = campaign.EndsOn,
                ChildrenCount = campaign.CampaignItems.Count,
                Stores = GetStores(campaign.ProductCatalogGroups),
                Enabled = campaign.Enabled
            };

            // Status is checked in order. Inside the window, a disabled campaign is inactive and
            // an enabled one is active. Outside it, a start still ahead gives scheduled whatever
            // Enabled is, and anything else, i.e. past the end, gives finished. For example, an
            // enabled campaign with StartsOn tomorrow yields "scheduled".
            if (!campaign.Enabled && IsDateTimeInRange(campaign.StartsOn, campaign.EndsOn))
                response.Status = CampaignStatus.Inactive.ToString().ToLower();
            else if (campaign.Enabled && IsDateTimeInRange(campaign.StartsOn, campaign.EndsOn))
                response.Status = CampaignStatus.Active.ToString().ToLower();
            else if (SystemClock.UtcNow.UtcDateTime < campaign.StartsOn)
                response.Status = CampaignStatus.Scheduled.ToString().ToLower();
            else
                response.Status = CampaignStatus.Finished.ToString().ToLower();
            return response;
        }

        /// <summary>
        /// Each handler reads the field's "value" token, or "selected" for stores, and writes
        /// straight onto the campaign.
        /// </summary>
        private void UpdateBuiltInProperties(Campaign campaign, Dictionary<string, NewtonJson.Linq.JToken> request)
        {
            request.Consume("name", field =>
            {
                campaign.Name = field["value"].ToString();
            });

            request.Consume("startDate", field =>
            {
                // Only DateTimeKind.Utc values are accepted, so the stored window matches the UTC
                // clock used by IsDateTimeInRange.
                var time = field["value"].ToObject<DateTime>();
                if (time.Kind != DateTimeKind.Utc)
                {
                    throw new InvalidOperationException("Start date must be of UTC kind.");
                }

                campaign.StartsOn = time;
            });
            request.Consume("endDate", field =>
            {
                var time = field["value"].ToObject<DateTime>();
                if (time.Kind != DateTimeKind.Utc)
                {
                    throw new InvalidOperationException("End date must be of UTC kind.");
                }

                campaign.EndsOn = time;
            });
            request.Consume("enabled", field =>
            {
                campaign.Enabled = field["value"].ToObject<bool>();
            });
            request.Consume("priority", field =>
            {
                // Priority is not assigned directly; the sort priority service receives the
                // campaign and the requested position.
                var priority = field["value"].ToObject<int>();
                PriorityService.ChangePriority(campaign, priority);
            });
            request.Consume("deleted", field =>
            {
                campaign.Deleted = field["value"].ToObject<bool>();
            });
            request.Consume("stores", field =>
            {
                List<string> selectedGuids = new List<string>();
                foreach (var selected in field["selected"])
                {
                    selectedGuids.Add(selected.ToString());
                }
                // GUIDs are matched as strings against Guid.ToString(), which is lowercase and
                // hyphenated, so selected values must be in that form to be found.
                var productCatalogGroups = ProductCatalogGroupRepository.Select(x => selectedGuids.Contains(x.Guid.ToString()) && !x.Deleted).ToList();

                var productCatalogGroupsGuids = productCatalogGroups.Select(x=>x.Guid.ToString());

                // Any selected GUID with no non-deleted match aborts the whole change and is
                // listed in the message; otherwise the campaign's store set is replaced, not
                // merged.
                if (selectedGuids.Except(productCatalogGroupsGuids).Any())
                {
                    throw new ArgumentNullException($"Stores with GUID(s): {string.Join(", ", selectedGuids.Except(productCatalogGroupsGuids))} were not found or has been deleted");
                }
                campaign.ProductCatalogGroups = productCatalogGroups;
            });
        }
    }
}
