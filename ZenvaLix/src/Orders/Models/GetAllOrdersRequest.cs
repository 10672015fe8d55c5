namespace ZenvaLix.Orders.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A page of one store's orders, filtered by status Guids, a creation date range and a search
    /// term.
    /// </summary>
    public class GetAllOrdersRequest
    {
        public GetAllOrdersRequest(int limit, int start, string searchTerm, Guid storeGuid, IReadOnlyCollection<Guid> filterStatuses, DateTime? filterFrom, DateTime? filterTo)
        {
            Limit = limit;
            Start = start;
            SearchTerm = searchTerm;
            StoreGuid = storeGuid;
            FilterStatuses = filterStatuses;
            FilterFrom = filterFrom;
            FilterTo = filterTo;
        }

        public int Limit { get; }

        public int Start { get; }

        public string SearchTerm { get; }

        public Guid StoreGuid { get; }

        public IReadOnlyCollection<Guid> FilterStatuses { get; }

        public DateTime? FilterFrom { get; }

        public DateTime? FilterTo { get; }
    }
}
