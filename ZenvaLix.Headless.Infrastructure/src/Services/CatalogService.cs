/*
 * Serves pages of a store's catalogs behind an authentication and store claim check, carrying the
 * offset between calls in an opaque paging token. Get validates the input and authorizes the
 * caller. It then decodes any incoming token with TryValidatePagingToken and asks the repository
 * for one page. Last, it builds the next token with GeneratePagingToken and maps each row to a
 * CatalogOutput. The nested CatalogsPagingToken holds the offset, page size, store and price
 * group, and round-trips them through its CompositeTypedValue base.
 */
using System;
using System.Linq;
using System.Threading;
using AutoMapper;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Common.TypedValue;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Domain.DTOs;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class CatalogService : ICatalogService
    {
        private readonly IAuthorizer _authorizer;

        private readonly ICatalogRepository _catalogRepository;

        private readonly IMapper _mapper;

        public CatalogService(
            ICatalogRepository catalogRepository,
            IAuthorizer authorizer,
            IMapper mapper)
        {
            _catalogRepository = catalogRepository ?? throw new ArgumentNullException(nameof(catalogRepository));
            _authorizer = authorizer ?? throw new ArgumentNullException(nameof(authorizer));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public bool Exists(Guid catalogId, Guid storeId, CancellationToken cancellationToken)
        {
            _authorizer.RequireAuthenticated();
            // The caller's clientId claim must equal this store's id, while the repository lookup
            // itself is by catalog id only.
            _authorizer.RequireClaim("clientId", storeId.ToString());

            return _catalogRepository.Exists(catalogId, cancellationToken);
        }

        /// <inheritdoc>
        ///     <cref>ICatalogService.Get(CatalogsInput, CancellationToken)</cref>
        /// </inheritdoc>
        public CatalogsOutput Get(CatalogsInput input, CancellationToken cancellationToken)
        {
            if (input == null) throw new ArgumentNullException(nameof(input));
            // Page size is checked before any authorization, so a bad MaxItems fails the same way
            // for any caller.
            if (input.MaxItems < 1) throw new InvalidMaxItemsException($"The value of input.MaxItems was out of range {input.MaxItems}");
            
            _authorizer.RequireAuthenticated();
            _authorizer.RequireClaim("clientId", input.StoreId.ToString());

            var startAt = 0;
            // No token means the first page at offset 0. A token that parses but belongs to
            // another page size, store or price group is rejected here. One that cannot be parsed
            // throws from Deserialize instead.
            if (!string.IsNullOrWhiteSpace(input.NextPagingToken)
                && !TryValidatePagingToken(input.MaxItems, input.StoreId, input.PriceGroupId, input.NextPagingToken, out startAt))
            {
                throw new InvalidPagingTokenException("Not a valid paging token");
            }

            // The repository is queried by the legacy store id, while the claim check above used
            // StoreId.
            var result = _catalogRepository
                .Get(
                    input.LegacyStoreId,
                    input.PriceGroupId,
                    startAt,
                    input.MaxItems,
                    cancellationToken);

            // Example: MaxItems 10 and a token carrying 20 give a next token at 30 when 10 rows
            // come back, and null when fewer do.
            var nextPagingToken = GeneratePagingToken(string.IsNullOrWhiteSpace(input.NextPagingToken) ? 0 : startAt, input.MaxItems, input.StoreId, input.PriceGroupId, result.Count());

            var catalogs = result.Select(r => _mapper.Map<CatalogOutput>(r)).ToArray();
         
            return new CatalogsOutput
            {
                NextPagingToken = nextPagingToken,
                Catalogs = catalogs
            };
        }

        /// <summary>
        /// Returns null once a page comes back short. A page exactly MaxItems long still yields a
        /// token, so when the rows run out on a page boundary the next call returns an empty page
        /// and a null token.
        /// </summary>
        private static string? GeneratePagingToken(int atIndex, int maxItems, Guid storeId, Guid priceGroupId, int catalogsCount)
        {
            // catalogCount cannot be greater than maxItems if so we have run out of catalogs
            if (maxItems > catalogsCount) return null;

            return CatalogsPagingToken.Create(atIndex + maxItems, maxItems, storeId, priceGroupId);
        }

        private static bool TryValidatePagingToken(int maxItems, Guid storeId, Guid priceGroupId, string token, out int startAt)
        {
            // -1 is what the caller sees on failure, and Get throws before using it.
            startAt = -1;

            var pagingToken = CatalogsPagingToken.Deserialize(token);

            // Binding the token to the request's page size, store and price group stops an offset
            // from one listing being applied to another.
            if (pagingToken.MaxItems != maxItems || pagingToken.StoreId != storeId || pagingToken.PriceGroupId != priceGroupId)
            {
                return false;
            }

            startAt = pagingToken.StartAt;
            return true;
        }

        /// <summary>
        /// Value object for the token's four parts. The base class receives them in the order
        /// Serialize lists them, and Deserialize reads them back by the same positions.
        /// </summary>
        private class CatalogsPagingToken : CompositeTypedValue<CatalogsPagingToken>
        {
            public int MaxItems { get; }

            public Guid PriceGroupId { get; }

            public int StartAt { get; }

            public Guid StoreId { get; }

            private CatalogsPagingToken(int startAt, int maxItems, Guid storeId, Guid priceGroupId)
                : base(Serialize(startAt, maxItems, storeId, priceGroupId))
            {
                StartAt = startAt;
                MaxItems = maxItems;
                StoreId = storeId;
                PriceGroupId = priceGroupId;
            }

            public static CatalogsPagingToken Create(int startAt, int maxItems, Guid storeId, Guid priceGroupId)
            {
                return new CatalogsPagingToken(startAt, maxItems, storeId, priceGroupId);
            }

            public static CatalogsPagingToken Deserialize(string token)
            {
                string[] split;
                try
                {
                    split = SplitInput(token);
                }
                catch (FormatException ex)
                {
                    // Format errors from splitting are rethrown as InvalidPagingTokenException, so
                    // callers see one exception type for any malformed token.
                    throw new InvalidPagingTokenException(ex.Message, ex);
                }

                if(!int.TryParse(split[0], out var startAt))
                    throw new InvalidPagingTokenException("Could not parse startAt as int");
                if (!int.TryParse(split[1], out var maxItems))
                    throw new InvalidPagingTokenException("Could not parse maxItems as int");
                if (!Guid.TryParse(split[2], out var storeId))
                    throw new InvalidPagingTokenException("Could not parse storeId as Guid");
                if (!Guid.TryParse(split[3], out var priceGroupId))
                    throw new InvalidPagingTokenException("Could not parse priceGroupId as Guid");
                return new CatalogsPagingToken(startAt, maxItems, storeId, priceGroupId);
            }

            private static string[] Serialize(int startAt, int maxItems, Guid storeId, Guid priceGroupId)
            {
                return new[]
                {
                    $"{startAt}",
                    $"{maxItems}",
                    $"{storeId}",
                    $"{priceGroupId}"
                };
            }
        }
    }
}
