/*
 * Builds the address part of a resource as two matching halves: Describe puts a description of
 * each address field into a field dictionary, and Write puts the address values into a data
 * dictionary under the same keys and field ids. Billing addresses and shipments both go through
 * these methods, so a key or id changed in one method must be changed in the other, or a client
 * can no longer pair a value with its description. Both methods assign through the dictionary
 * indexer, so they replace any entry already stored under these keys.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Address;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// The address fields that billing addresses and shipments share, under the keys the order
    /// service reads when they are updated.
    /// </summary>
    internal static class AddressFields
    {
        /// <summary>
        /// Called by a meta mapper after its base fields are built; every field is a
        /// non-multilingual short text field except country.
        /// </summary>
        public static void Describe(IDictionary<string, DefinitionField> fields)
        {
            fields["firstName"] = BuiltInFields.Describe(Ids.FirstName, "First name", Constants.Editors.ShortTextEditor);
            fields["lastName"] = BuiltInFields.Describe(Ids.LastName, "Last name", Constants.Editors.ShortTextEditor);
            fields["email"] = BuiltInFields.Describe(Ids.Email, "Email", Constants.Editors.ShortTextEditor);
            fields["phoneNumber"] = BuiltInFields.Describe(Ids.PhoneNumber, "Phone number", Constants.Editors.ShortTextEditor);
            fields["mobilePhoneNumber"] = BuiltInFields.Describe(Ids.MobilePhoneNumber, "Mobile phone number", Constants.Editors.ShortTextEditor);
            fields["companyName"] = BuiltInFields.Describe(Ids.CompanyName, "Company name", Constants.Editors.ShortTextEditor);
            fields["attention"] = BuiltInFields.Describe(Ids.Attention, "Attention", Constants.Editors.ShortTextEditor);
            fields["lineOne"] = BuiltInFields.Describe(Ids.LineOne, "Address line 1", Constants.Editors.ShortTextEditor);
            fields["lineTwo"] = BuiltInFields.Describe(Ids.LineTwo, "Address line 2", Constants.Editors.ShortTextEditor);
            fields["postalCode"] = BuiltInFields.Describe(Ids.PostalCode, "Postal code", Constants.Editors.ShortTextEditor);
            fields["city"] = BuiltInFields.Describe(Ids.City, "City", Constants.Editors.ShortTextEditor);
            fields["state"] = BuiltInFields.Describe(Ids.State, "State", Constants.Editors.ShortTextEditor);
            // Country is the only required field and the only one with options: an Enum editor
            // listing the countries that CountryOptions returns. The repository is queried again
            // on each call.
            fields["country"] = BuiltInFields.Describe(Ids.Country, "Country", Constants.Editors.Enum, true, CountryOptions());
        }

        /// <summary>
        /// The parameters follow the order of the keys in Describe; callers pass Line1 and Line2 as
        /// lineOne and lineTwo.
        /// </summary>
        public static void Write(IDictionary<string, object> data, string firstName, string lastName, string email, string phoneNumber, string mobilePhoneNumber,
            string companyName, string attention, string lineOne, string lineTwo, string postalCode, string city, string state, Country country)
        {
            data["firstName"] = BuiltInFields.Value(Ids.FirstName, firstName);
            data["lastName"] = BuiltInFields.Value(Ids.LastName, lastName);
            data["email"] = BuiltInFields.Value(Ids.Email, email);
            data["phoneNumber"] = BuiltInFields.Value(Ids.PhoneNumber, phoneNumber);
            data["mobilePhoneNumber"] = BuiltInFields.Value(Ids.MobilePhoneNumber, mobilePhoneNumber);
            data["companyName"] = BuiltInFields.Value(Ids.CompanyName, companyName);
            data["attention"] = BuiltInFields.Value(Ids.Attention, attention);
            data["lineOne"] = BuiltInFields.Value(Ids.LineOne, lineOne);
            data["lineTwo"] = BuiltInFields.Value(Ids.LineTwo, lineTwo);
            data["postalCode"] = BuiltInFields.Value(Ids.PostalCode, postalCode);
            data["city"] = BuiltInFields.Value(Ids.City, city);
            data["state"] = BuiltInFields.Value(Ids.State, state);
            // Country is sent as a selection, not a plain value: a country gives its name as the
            // value and its guid in Selected, and a null country gives a null value and an empty
            // Selected.
            data["country"] = BuiltInFields.Selection(Ids.Country, country?.Name, country?.Guid);
        }

        /// <summary>
        /// Countries not flagged Deleted, by name.
        /// </summary>
        private static IEnumerable<Option> CountryOptions()
        {
            // ToList materializes the matching countries first, so the sort by name runs in memory
            // on the list.
            return ObjectFactory.Instance.Resolve<IRepository<Country>>()
                .Select(x => !x.Deleted)
                .ToList()
                .OrderBy(x => x.Name)
                .Select(x => new Option { Guid = x.Guid, Label = x.Name })
                .ToList();
        }
    }
}
