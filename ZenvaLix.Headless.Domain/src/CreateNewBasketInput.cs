/*
 * Data for creating a basket: culture as a CultureInfo object, currency as a string, catalog group
 * id and initial key/value properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenvaLix.Headless.Domain
{
    public class CreateNewBasketInput
    {
        public CultureInfo CultureInfo { get; set; }
        public string Currency { get; set; }
        public Guid ProductCatalogGroupGuid { get; set; }
        public IReadOnlyCollection<KeyValuePair<string, string>> Properties { get; set; }
    }
}
