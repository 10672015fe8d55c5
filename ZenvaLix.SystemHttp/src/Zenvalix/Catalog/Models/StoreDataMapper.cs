/*
 * Copies a catalog group's fields onto a caller-supplied dynamic object and returns that same
 * object. Plain values are assigned directly. Each related entity becomes a small anonymous object
 * holding its GUID as a string, plus a name where useful.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Catalog.Models
{
    public class StoreDataMapper
    {
        public object AddBuiltInProperties(dynamic store, ProductCatalogGroupBase item)
        {
            
            store.Name =  item.Name;
            store.CreatedBy = item.CreatedBy;
            store.CreatedOn = item.CreatedOn;
            store.ModifiedBy = item.ModifiedBy;
            store.ModifiedOn = item.ModifiedOn;
            store.Guid = item.Guid;
            store.Description = item.Description;
            // Formatting the Guid with "{0}" gives its default hyphenated string form.
            store.EmailProfile = new { id = string.Format("{0}", item.EmailProfile.Guid) };
            store.Currency = new { culture =  item.Currency.Name, id = string.Format("{0}", item.Currency.Guid) };
            // A missing host name gives an empty id instead of a GUID string.
            store.Domain = new { id = item.HostName != null ? string.Format("{0}", item.HostName.Guid) : "" };
            store.OrderNumberSeries = new { id = string.Format("{0}", item.OrderNumberSeries.Guid), keyName = item.OrderNumberSeries.Name };
            store.CreateCustomersAsMembers = item.CustomersAsMembers;
            store.MemberGroup = new { id = string.Format("{0}", item.MemberGroup.Guid) };
            store.MemberType = new { id = string.Format("{0}", item.MemberType.Guid) };
            store.Definition = new { culture = item.Definition.Name, id = string.Format("{0}", item.Definition.Guid) };

            // The object passed in is changed and handed back, not copied.
            return store;
        }

    }
}
