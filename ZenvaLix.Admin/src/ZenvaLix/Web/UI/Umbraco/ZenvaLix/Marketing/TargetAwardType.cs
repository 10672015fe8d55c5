/*
 * Defines three enum values, Display, Apply and Award, numbered 0 to 2.
 */
namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing
{
    public enum TargetAwardType
    {
        Display = 0,
        Apply = 1,
        Award = 2
    }
}
