/*
 * A product catalog group role for one language: it stores the language's culture code and shows
 * that culture's native name as its Name.
 */
using System.Globalization;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.EntitiesV2
{
    public class LanguageRole : ProductCatalogGroupRole
    {
        public LanguageRole(ProductCatalogGroup productCatalogGroup, 
            Language language)
        {
            ProductCatalogGroup = productCatalogGroup;
            Name = language.LanguageName;
            CultureCode = language.CultureCode;
        }

        public LanguageRole()
        {
        }

        public override string Name
        {
            get{
                try
                {
                    // Name comes from CultureCode, not from the stored name: "fr-FR" gives
                    // "français (France)". If CultureInfo throws, the raw code is returned.
                    return new CultureInfo(CultureCode).NativeName;
                }
                catch (System.Exception)
                {
                    return CultureCode;
                }             
            }
            set { base.Name = value; }
        }

        public override bool Filters()
        {
            return false;
        }

        public override bool Equals(object obj)
        {
            var role = obj as LanguageRole;
            return role != null && base.Equals(role) && CultureCode == role.CultureCode && Name == role.Name;
        }

        public override int GetHashCode()
        {
            // Hashes only CultureCode; roles that are equal under Equals have the same culture
            // code, so their hashes agree.
            return CultureCode.GetHashCode();
        }
    }
}
