/*
 * Gives the tree providers a shared label lookup: text comes from the resource manager's "Admin"
 * set for the given culture, and a missing text falls back to the key itself.
 */
using System.Globalization;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Tree.Impl.Providers
{
    public abstract class WithLocalizedNames
    {
        protected virtual string GetLocalizedResourceText(string key, CultureInfo culture)
        {
            string resourceText = ObjectFactory.Instance.Resolve<IResourceManager>().GetLocalizedText(culture, "Admin", key);

            if (resourceText == null)
                return key;

            return resourceText;
        }
    }
}
