using System.Collections.Generic;
using ZenvaLix.Transactions.Orders.Models;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills an order's billing address values under the keys AddressMetaMapper describes.
    /// </summary>
    public class AddressDataMapper
    {
        /// <summary>
        /// An order without a billing address leaves the dictionary empty.
        /// </summary>
        public IDictionary<string, object> AddBuiltInProperties(IDictionary<string, object> data, Address item)
        {
            if (item == null)
            {
                return data;
            }

            AddressFields.Write(data, item.FirstName, item.LastName, item.Email, item.PhoneNumber, item.MobilePhoneNumber,
                item.CompanyName, item.Attention, item.Line1, item.Line2, item.PostalCode, item.City, item.State, item.Country);
            data["note"] = BuiltInFields.Value(BuiltInFieldIds.Address.Note, item.Note);

            return data;
        }
    }
}
