/*
 * Copies a catalog group's fields onto a caller-supplied dynamic object, one member per field.
 * Each member is an anonymous object pairing the data with a fixed Guid Id. Plain fields go in
 * Value. References to other entities go in a one-element Values array holding that entity's Guid.
 */
using System;
using System.Dynamic;
using ZenvaLix.Catalog.Models;
using System.ComponentModel;
namespace ZenvaLix.Marketing.Mappers
{
    public class StoreDataMapper
    {
        /// <summary>
        /// The store must accept new members through dynamic binding. Related objects such as
        /// EmailProfile, Currency and HostName are dereferenced without checks, so any null one
        /// throws a NullReferenceException.
        /// </summary>
        public object AddBuiltInProperties(dynamic store, ProductCatalogGroupBase item)
        {
            store.Name = new { Value = item.Name, Id = new Guid("DC7C08A0-15F2-41EE-9C17-49E231685098") };
            store.CreatedBy = new { Value = item.CreatedBy, Id = new Guid("061790E5-E40A-4F87-8E17-E6B6A2D4B8B2") };
            store.CreatedOn = new { Value = item.CreatedOn, Id = new Guid("77B66F26-ECC7-424E-BC53-50DBDC2F9487") };
            store.ModifiedBy = new { Value = item.ModifiedBy, Id = new Guid("1029FF04-C5A0-4185-95A9-5A26E0BE851D") };
            store.ModifiedOn = new { Value = item.ModifiedOn, Id = new Guid("733C4E9E-3FFF-4C4E-A4C6-FDF66CA4CBA3") };
            store.Guid = new { Value = item.Guid, Id = new Guid("FA9D86CD-58DF-49AE-9D2B-38F45EFCBA64") };
            store.Description = new { Value = item.Description, Id = new Guid("8A237772-F384-40F6-B7DF-E63238456390") };
            store.EmailProfile = new { Values = new object[] { item.EmailProfile.Guid }, Id = new Guid("5962B141-C5F9-49F6-928A-7A509414EB9D") };
            // Currency and Definition carry both forms: the name as Value and the Guid in Values.
            store.Currency = new { Value = item.Currency.Name, Values = new object[] { item.Currency.Guid }, Id = new Guid("D98F25C7-B227-4573-918E-E7FD3B9ED605") };
            // Unlike the other references, a null host name Guid becomes an empty string instead
            // of a null entry.
            store.Domain = new { Values = new object[] { item.HostName.Guid ?? "" }, Id = new Guid("07567A5B-4B93-4CCF-A413-87FD86F17609") };
            store.OrderNumberSeries = new { Values = new object[] { item.OrderNumberSeries.Guid }, Name = item.OrderNumberSeries.Name, Id = new Guid("02488ED4-D8EE-4F68-B48F-28250D60FF90") };
            store.CreateCustomersAsMembers = new { Value = item.CustomersAsMembers, Id = new Guid("36DAEFC1-BC8E-4C6F-B78F-AB84D5CBEEEF") };
            store.MemberGroup = new { Values = new object[] { item.MemberGroup.Guid }, Id = new Guid("73023A74-5821-4DF6-858E-BA35853D1C41") };
            store.MemberType = new { Values = new object[] { item.MemberType.Guid }, Id = new Guid("8AC81E37-13AC-45A0-B09B-B3B944331654") };
            store.Definition = new { Value = item.Definition.Name, Values = new object[] { item.Definition.Guid }, Id = new Guid("0B058B27-0EA8-404E-84DF-5D9648858523") };
            // Returns the same instance it was given, now populated.
            return store;
        }
    }
}
