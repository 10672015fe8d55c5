using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// As the FieldRoleProviderCatalog is used, an instance of each FieldRole must exist in the database - even though this is not mapped.
    /// In order to restrict write access to all PriceGroup, a DenyWriteRole exists. In order to use this, a FieldRole of SettingsRole must be instantiated. 
    /// The FieldRoleProviderCatalog only generates FieldRoles which inherin from RestrictingFieldRole.  
    /// </summary>
    [Serializable]
    public class SettingsRole : Role
    {
        /// <summary>
        /// Every instance has the name "Settings", so any two SettingsRole instances are equal.
        /// </summary>
        public SettingsRole()
        {
            Name = "Settings";
        }

        public override bool Equals(object obj)
        {
            var role = obj as SettingsRole;
            return (role != null && Name == role.Name);
        }

        /// <summary>
        /// Consistent with Equals: equal roles share a name and so share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
