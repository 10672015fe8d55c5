/*
 * Supplies the date range and ISO currency code that the reporting queries filter on.
 */
using System;

namespace ZenvaLix.BelvoTra.Reporting.Interfaces
{
    public interface IHasDateFilters
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        string Currency { get; set; }
    }
}
