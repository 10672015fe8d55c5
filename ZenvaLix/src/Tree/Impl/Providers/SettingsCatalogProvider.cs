/*
 * Supplies the catalog settings part of the tree. The catalog settings node expands into two fixed
 * groups, price groups and product relation types. Each group expands into one leaf per stored
 * entry, sorted by name and given a delete option. The group nodes also carry create and refresh
 * options. Entities are read through their static All methods, and every label is looked up in the
 * current user's culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

#pragma warning disable 612,618

namespace ZenvaLix.Tree.Impl.Providers
{
    internal class SettingsCatalogProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
	    private readonly IUserService _userService;

	    /// <summary>
	    /// Asks the user service on every access, with no caching, so each label in one call
	    /// performs its own lookup.
	    /// </summary>
	    private CultureInfo UserCulture
	    {
		    get
		    {
			    return _userService.GetCurrentUserCulture();
		    }
	    }

	    public SettingsCatalogProvider(IUserService userService)
	    {
		    _userService = userService;
	    }

	    public bool Supports(string nodeType)
        {
            // The two singular types are accepted here but reach the default branch of GetChildren
            // and throw; the nodes of those types are built with HasChildren false.
            return nodeType == "settingsCatalog" || nodeType == "settingsCatalogPriceGroups" || nodeType == "settingsCatalogPriceGroup" || nodeType ==
            "settingsCatalogProductRelations" || nodeType == "settingsCatalogProductRelation";
        }
        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "settingsCatalog":
                    return GetSettingsCatalogItems();
                case "settingsCatalogPriceGroups":
                    return GetSettingsCatalogPriceGroups();
                case "settingsCatalogProductRelations":
                    return GetSettingsCatalogProductRelations();
                default:
                    throw new NotSupportedException(nodeType);
            }
        }

        private IList<ITreeNodeContent> GetSettingsCatalogItems()
        {
            // Node names and option labels both use the culture of the current user, resolved per call.
            var cultureInfo = ObjectFactory.Instance.Resolve<IUserService>().GetCurrentUserCulture();

            return new List<ITreeNodeContent>
                {
                    new TreeNodeContent("settingsCatalogPriceGroups", -1)
                    {
                            Name = GetLocalizedResourceText("menu_settings_catalog_pricegroups", cultureInfo), 
						    Icon = "money-coin.png", 
						    HasChildren = PriceGroup.All().Any(),
						    Options = new List<ITreeNodeOption>{
							    new TreeNodeOption { DisplayName = GetLocalizedResourceText("create_pricegroup", UserCulture), OptionType = "createpricegroup"},
							    new TreeNodeOptionSeperator(),
							    new TreeNodeOptionRefresh(){DisplayName = GetLocalizedResourceText("refresh_pricegroups", UserCulture)}
						    }
                    },
                    new TreeNodeContent("settingsCatalogProductRelations", -1)
                    {
                               Name = GetLocalizedResourceText("menu_settings_catalog_productrelationtypes", cultureInfo), 
						    Icon = "product_relation_root.png", 
						    HasChildren = ProductRelationType.All().Any(),
						    Options = new List<ITreeNodeOption>{
							    new TreeNodeOption { DisplayName = GetLocalizedResourceText("create_productRelationType", UserCulture), OptionType = "createproductrelationtype"},
							    new TreeNodeOptionSeperator(),
							    new TreeNodeOptionRefresh(){DisplayName = GetLocalizedResourceText("refresh_productRelationTypes", UserCulture)}
						    }
                    }
                };
        }

        private IList<ITreeNodeContent> GetSettingsCatalogPriceGroups()
        {
            // Deleted price groups are filtered out of the list.
            return PriceGroup.All().Where(x => !x.Deleted).OrderBy(x => x.Name).Select(x => new TreeNodeContent("settingsCatalogPriceGroup", x.PriceGroupId)
            {
                Name = x.Name,
                Icon = "money.png",
                HasChildren = false,
                Options = new List<ITreeNodeOption>
                    {
						new TreeNodeOption{DisplayName = GetLocalizedResourceText("delete_pricegroup", UserCulture), OptionType = "deletepricegroup"}
                    }
            }).ToList<ITreeNodeContent>();
        }

        private IList<ITreeNodeContent> GetSettingsCatalogProductRelations()
        {
            // Relation types are listed without any deleted filter, sorted by name.
            return ProductRelationType.All().OrderBy(x => x.Name).Select(x => new TreeNodeContent("settingsCatalogProductRelation", x.ProductRelationTypeId)
            {
                Name = x.Name,
                Icon = "product_relation.png",
                HasChildren = false,
                Options = new List<ITreeNodeOption>
                    {
						new TreeNodeOption{DisplayName = GetLocalizedResourceText("delete_productrelationtype", UserCulture), OptionType = "deleteproductrelationstype"}
                    }
            }).ToList<ITreeNodeContent>();
        }
    }
}
