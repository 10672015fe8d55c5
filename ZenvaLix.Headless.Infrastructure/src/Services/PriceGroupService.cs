/*
 * Answers price group queries for a store after checking that the caller is authenticated and
 * holds a clientId claim equal to the store id. Exists looks up a single price group, while Get
 * returns one page of mapped price groups with a token for the next page. The nested token type
 * carries the start offset, page size and store id. Get checks an incoming token against the
 * request and builds the next token from the size of the page just read.
 */
using System;
using System.Linq;
using System.Threading;
using AutoMapper;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Common.TypedValue;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class PriceGroupService : IPriceGroupService
    {
        private readonly IAuthorizer _authorizer;
        private readonly IMapper _mapper;
        private readonly IPriceGroupRepository _priceGroupRepository;

        public PriceGroupService(
            IPriceGroupRepository priceGroupRepository,
            IAuthorizer authorizer,
            IMapper mapper)
        {
            _priceGroupRepository = priceGroupRepository;
            _authorizer = authorizer;
            _mapper = mapper;
        }

        /// <summary>
        /// The store id is used only for the claim check; the repository lookup uses the price
        /// group id alone.
        /// </summary>
        public bool Exists(Guid priceGroupId, Guid storeId, CancellationToken cancellationToken)
        {
            _authorizer.RequireAuthenticated();
            _authorizer.RequireClaim("clientId", storeId.ToString());

            return _priceGroupRepository.Exists(priceGroupId, cancellationToken);
        }

        public PriceGroupsOutput Get(PriceGroupsInput input, CancellationToken cancellationToken)
        {
            if (input == null) throw new ArgumentNullException(nameof(input));
            // A page size of zero or less is rejected before any authorization or lookup.
            if (input.MaxItems < 1)
                throw new InvalidMaxItemsException($"The value of input.MaxItems was out of range {input.MaxItems}");

            var startAt = 0;
            _authorizer.RequireAuthenticated();
            _authorizer.RequireClaim("clientId", input.StoreId.ToString());

            // Without a token, reading starts at offset 0. A token must parse and match this
            // request's MaxItems and StoreId, so a token issued for another store or page size
            // fails here.
            if (!string.IsNullOrWhiteSpace(input.NextPagingToken) &&
                !TryValidatePagingToken(
                    input.MaxItems,
                    input.StoreId,
                    input.NextPagingToken, out startAt))
                throw new InvalidPagingTokenException("Not a valid paging token");

            // The repository is queried by LegacyStoreId, while authorization and the token use
            // StoreId.
            var priceGroups = _priceGroupRepository.Get(input.LegacyStoreId, startAt, input.MaxItems, cancellationToken);

            var nextPagingToken = GeneratePagingToken(
                string.IsNullOrWhiteSpace(input.NextPagingToken) ? 0 : startAt,
                input.MaxItems,
                input.StoreId,
                priceGroups.Count()
            );

            return new PriceGroupsOutput
            {
                NextPagingToken = nextPagingToken,
                PriceGroups = priceGroups.Select(r => _mapper.Map<PriceGroupOutput>(r)).ToArray()
            };
        }

        /// <summary>
        /// A page shorter than maxItems counts as the last page and yields null; otherwise the next
        /// offset is atIndex + maxItems. With maxItems 10, a first page of 10 items gives a token
        /// starting at 10, and a page of 4 read from there gives no token. A full final page still
        /// yields a token, and the empty page that follows ends paging.
        /// </summary>
        private static string GeneratePagingToken(int atIndex, int maxItems, Guid storeId, int priceGroupsCount)
        {
            if (maxItems > priceGroupsCount)
                return null;

            return PriceGroupsPagingToken.Create(atIndex + maxItems, maxItems, storeId);
        }

        private static bool TryValidatePagingToken(int maxItems, Guid storeId, string token, out int startAt)
        {
            startAt = -1;
            var pagingToken = PriceGroupsPagingToken.Deserialize(token);
            if (pagingToken.MaxItems != maxItems ||
                pagingToken.StoreId != storeId)
                return false;

            startAt = pagingToken.StartAt;
            return true;
        }

        /// <summary>
        /// The constructor is private, so a token comes only from Create or Deserialize, with its
        /// string form built from the values returned by Serialize.
        /// </summary>
        private class PriceGroupsPagingToken : CompositeTypedValue<PriceGroupsPagingToken>
        {
            public int MaxItems { get; }
            public int StartAt { get; }
            public Guid StoreId { get; }

            private PriceGroupsPagingToken(int startAt, int maxItems, Guid storeId)
                : base(Serialize(startAt, maxItems, storeId))
            {
                StartAt = startAt;
                MaxItems = maxItems;
                StoreId = storeId;
            }

            public static PriceGroupsPagingToken Create(int startAt, int maxItems, Guid storeId)
            {
                return new PriceGroupsPagingToken(startAt, maxItems, storeId);
            }

            public static PriceGroupsPagingToken Deserialize(string token)
            {
                string[] tokenSplit;
                try
                {
                    tokenSplit = SplitInput(token);
                }
                catch (FormatException e)
                {
                    // A format error from SplitInput is rethrown as InvalidPagingTokenException,
                    // the same type as the parse failures below.
                    throw new InvalidPagingTokenException(e.Message, e);
                }

                if (!int.TryParse(tokenSplit[0], out var offset)) throw new InvalidPagingTokenException("Could not parse startAt as int");

                if (!int.TryParse(tokenSplit[1], out var maxItems)) throw new InvalidPagingTokenException("Could not parse maxItems as int");

                if (!Guid.TryParse(tokenSplit[2], out var storeId)) throw new InvalidPagingTokenException("Could not parse storeId as Guid");


                return new PriceGroupsPagingToken(offset, maxItems, storeId);
            }

            /// <summary>
            /// The order startAt, maxItems, storeId must match the indexes 0, 1 and 2 that
            /// Deserialize reads back.
            /// </summary>
            private static string[] Serialize(int startAt, int maxItems, Guid storeId)
            {
                return new[]
                {
                    $"{startAt}",
                    $"{maxItems}",
                    $"{storeId}"
                };
            }
        }
    }
}
