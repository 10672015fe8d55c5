/*
 * Read-only view of one web option item: display name, OptionType, CSS class, icon and action URL.
 */
using System;

namespace ZenvaLix.Web
{
    public interface IOptionItem
    {
        String DisplayName { get; }
        OptionType OptionType { get; }
        String CssClass { get; }
        String Icon { get; }
        String ActionUrl { get; }
    }
}
