/*
 * Supplies the tree nodes under the orders settings branch. Asking for the children of
 * "settingsOrders" yields five fixed category nodes, and asking for the children of any one
 * category yields the non-deleted records of that kind, sorted by name. Supports and GetChildren
 * accept the same six node types, so a type added to one must be added to the other, or
 * GetChildren throws NotSupportedException. Category names use the culture read when
 * GetOrdersItems runs, while every option label uses the culture captured once in the constructor.
 * Each record node carries the record's id and a single delete option.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
    internal class SettingsOrdersProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        private readonly IUserService _userService;
        /// <summary>
        /// Read once in the constructor and reused for every option label this instance builds, so
        /// a later change to the user's culture does not reach those labels while this instance
        /// lives.
        /// </summary>
        private readonly CultureInfo _cultureInfo;

        public SettingsOrdersProvider(IUserService userService)
        {
            _userService = userService;

            _cultureInfo = _userService.GetCurrentUserCulture();
        }

        /// <summary>
        /// Returns true for exactly the types GetChildren switches on. The record node types this
        /// provider creates, such as "shippingMethod", are not listed here.
        /// </summary>
        public bool Supports(string nodeType)
        {
            return nodeType == "settingsOrders"
                || nodeType == "settingsOrdersShippingMethods"
                || nodeType == "settingsOrdersPaymentMethods"
                || nodeType == "settingsOrdersCountries"
                || nodeType == "settingsOrdersCurrencies"
                || nodeType == "settingsOrdersOrderNumbers"; 
        }

        /// <summary>
        /// Dispatches on nodeType alone, and no branch uses id. An unlisted type throws
        /// NotSupportedException with the type as its message.
        /// </summary>
        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "settingsOrders":
                    return GetOrdersItems();
                case "settingsOrdersShippingMethods":
                    return GetShippingMethods();
                case "settingsOrdersPaymentMethods":
                    return GetPaymentMethods();
                case "settingsOrdersCountries":
                    return GetCountries();
                case "settingsOrdersCurrencies":
                    return GetCurrencies();
                case "settingsOrdersOrderNumbers":
                    return GetOrdersNumbers();
                default:
                    throw new NotSupportedException(nodeType);
            }
        }

        /// <summary>
        /// Reads the culture again on each call, so the category names follow the user's current
        /// culture even where the option labels, built from _cultureInfo, do not. The five nodes
        /// come back in this fixed order, with ids -1 to -5 set in the builders below.
        /// </summary>
        private IList<ITreeNodeContent> GetOrdersItems()
        {
            var cultureInfo = _userService.GetCurrentUserCulture();

            return new List<ITreeNodeContent>
            {
                BuildSettingsOrdersShippingMethodsItem(cultureInfo),
				BuildSettingsOrdersPaymentMethodsItem(cultureInfo),
                BuildSettingsOrdersCountries(cultureInfo),
				BuildSettingsOrdersCurrenciesItem(cultureInfo),
				BuildSettingsOrdersOrderNumbersItem(cultureInfo)
            };
        }

        /// <summary>
        /// Each category node carries a create option, a separator and a refresh option, in that
        /// order. HasChildren is true when ShippingMethod.All() returns at least one record.
        /// </summary>
        TreeNodeContent BuildSettingsOrdersShippingMethodsItem(CultureInfo culture)
        {
            return new TreeNodeContent("settingsOrdersShippingMethods", -1)
            {
                Name = base.GetLocalizedResourceText("menu_settings_orders_shippingmethods", culture),
                Icon = "lorry.png",
                HasChildren = ShippingMethod.All().Any(),
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOption
                    {
                        // The option labels use the constructor's _cultureInfo, not the culture
                        // argument that sets Name above.
                        DisplayName = GetLocalizedResourceText("create_shippingmethod", _cultureInfo),
                        OptionType = "createshippingmethod"
                    },
                    new TreeNodeOptionSeperator(),
                    new TreeNodeOptionRefresh {DisplayName = GetLocalizedResourceText("refresh_shippingmethods", _cultureInfo)}
                },
            };
        }
        
        /// <summary>
        /// Same shape as the shipping methods node, with id -2, payment method data and the
        /// credit-cards icon.
        /// </summary>
        TreeNodeContent BuildSettingsOrdersPaymentMethodsItem(CultureInfo culture)
        {
            return new TreeNodeContent("settingsOrdersPaymentMethods", -2)
			{
                Name = base.GetLocalizedResourceText("menu_settings_orders_paymentmethods", culture),
                Icon = "credit-cards.png",
				HasChildren = PaymentMethod.All().Any(),
				Options = new List<ITreeNodeOption>
				{
					new TreeNodeOption
					{
					    DisplayName = GetLocalizedResourceText("create_paymentmethod", _cultureInfo),
                        OptionType = "createpaymentmethod"
						
					},
					new TreeNodeOptionSeperator(),
					new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_paymentmethods", _cultureInfo) }
				},
			};
        }

        /// <summary>
        /// Id -3. HasChildren depends on whether Country.All() returns any record.
        /// </summary>
        TreeNodeContent BuildSettingsOrdersCountries(CultureInfo culture)
        {
            return new TreeNodeContent("settingsOrdersCountries", -3)
            {
                Name = base.GetLocalizedResourceText("menu_settings_orders_countries", culture),
                Icon = "globe-green.png",
                HasChildren = Country.All().Any(),
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOption
                    {
                        DisplayName = GetLocalizedResourceText("create_country", _cultureInfo),
                        OptionType = "createcountry"

                    },
                    new TreeNodeOptionSeperator(),
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_countries", _cultureInfo) }
                },
            };
        }

        /// <summary>
        /// Id -4. The create and refresh labels come from the currency resource keys, again in the
        /// constructor's culture.
        /// </summary>
        TreeNodeContent BuildSettingsOrdersCurrenciesItem(CultureInfo culture)
        {
            return new TreeNodeContent("settingsOrdersCurrencies", -4)
            {
                Name = base.GetLocalizedResourceText("menu_settings_orders_currencies", culture),
                Icon = "currency-euro.png",
                HasChildren = Currency.All().Any(),
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOption
                    {
                        DisplayName = GetLocalizedResourceText("create_currency", _cultureInfo),
                        OptionType = "createcurrency"

                    },
                    new TreeNodeOptionSeperator(),
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_currencies", _cultureInfo) }
                },
            };
        }

        /// <summary>
        /// Id -5. HasChildren depends on OrderNumberSerie.All(), and the child list is built by
        /// GetOrdersNumbers.
        /// </summary>
        private TreeNodeContent BuildSettingsOrdersOrderNumbersItem(CultureInfo culture)
        {
            return new TreeNodeContent("settingsOrdersOrderNumbers", -5)
            {
                Name = base.GetLocalizedResourceText("menu_settings_orders_ordernumbers", culture),
                Icon = "counter.png",
                HasChildren = OrderNumberSerie.All().Any(),
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOption
                    {
                        DisplayName = GetLocalizedResourceText("create_ordernumber", _cultureInfo),
                        OptionType = "createordernumbers"

                    },
                    new TreeNodeOptionSeperator(),
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_ordernumber", _cultureInfo) }
                },
            };
        }

        /// <summary>
        /// Only records whose Deleted is false are listed, sorted by Name. Each becomes a leaf node
        /// of type "shippingMethod" whose id is ShippingMethodId and whose only option deletes it.
        /// With no matching records, the result is an empty list.
        /// </summary>
        IList<ITreeNodeContent> GetShippingMethods()
        {
            return ShippingMethod.Find(x=>!x.Deleted).OrderBy(x => x.Name).Select(x => new TreeNodeContent("shippingMethod", x.ShippingMethodId)
            {
                Name = x.Name,
                Icon = "lorry_go.png",
                HasChildren = false,
                Options = new List<ITreeNodeOption>{
                    new TreeNodeOption
                {
                    DisplayName = GetLocalizedResourceText("delete_shippingmethod", _cultureInfo),
                    OptionType = "deleteshippingmethod"
                }
            }
            }).ToList<ITreeNodeContent>();
        }

        /// <summary>
        /// Same pattern as the shipping methods: leaf nodes of type "paymentMethod", keyed by
        /// PaymentMethodId, each with one delete option.
        /// </summary>
        IList<ITreeNodeContent> GetPaymentMethods()
        {
            return PaymentMethod.Find(x=>!x.Deleted).OrderBy(x => x.Name).Select(x => new TreeNodeContent("paymentMethod", x.PaymentMethodId)
            {
                Name = x.Name,
                Icon = "credit-card-green.png",
                HasChildren = false,
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOption
                    {
                        DisplayName = GetLocalizedResourceText("delete_paymentmethod", _cultureInfo),
                        OptionType = "deletepaymentmethod"
                    }
                }
            }).ToList<ITreeNodeContent>();
        }

        /// <summary>
        /// Leaf nodes of type "country", keyed by CountryId, for non-deleted countries only.
        /// </summary>
        IList<ITreeNodeContent> GetCountries()
        {
            return Country.Find(x => !x.Deleted).OrderBy(x => x.Name).Select(x => new TreeNodeContent("country", x.CountryId)
            {
                Name = x.Name,
                Icon = "globe-medium-green.png",
                HasChildren = false,
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOption
                    {
                        DisplayName = GetLocalizedResourceText("delete_country", _cultureInfo),
                        OptionType = "deletecountry"
                    }
                }
            }).ToList<ITreeNodeContent>();
        }

        /// <summary>
        /// Leaf nodes of type "currency", keyed by CurrencyId, for non-deleted currencies only.
        /// </summary>
        IList<ITreeNodeContent> GetCurrencies()
        {
            return Currency.Find(x => !x.Deleted).OrderBy(x => x.Name).Select(x => new TreeNodeContent("currency", x.CurrencyId)
            {
                Name = x.Name,
                Icon = "money--arrow.png",
                HasChildren = false,
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOption
                    {
                        DisplayName = GetLocalizedResourceText("delete_currency", _cultureInfo),
                        OptionType = "deletecurrency"
                    }
                }
            }).ToList<ITreeNodeContent>();
        }

        /// <summary>
        /// Sorts by OrderNumberName rather than Name, and uses that same field as the node name.
        /// Ids come from OrderNumberId.
        /// </summary>
        IList<ITreeNodeContent> GetOrdersNumbers()
        {
            return OrderNumberSerie.Find(x => !x.Deleted)
                .OrderBy(x => x.OrderNumberName)
                .Select(x => new TreeNodeContent("orderNumber", x.OrderNumberId)
                {
                    Name = x.OrderNumberName,
                    Icon = "counter-count-up.png",
                    HasChildren = false,
                    Options = new List<ITreeNodeOption>
                    {
                        new TreeNodeOption
                        {
                            DisplayName = GetLocalizedResourceText("delete_ordernumber", _cultureInfo),
                            OptionType = "deleteordernumber"
                        }
                    }
                }).ToList<ITreeNodeContent>();
        }
    }
}
