/*
 * Menu options for tree nodes: TreeNodeOption has a settable type, while the other two fix
 * OptionType to "refresh" or "seperator" and leave only DisplayName settable.
 */
namespace ZenvaLix.Tree.Impl
{
    public class TreeNodeOption : ITreeNodeOption
    {
        public string OptionType { get; set; }

        public string DisplayName { get; set; }
    }

    public class TreeNodeOptionRefresh : ITreeNodeOption
    {
        public string OptionType
        {
            get { return "refresh"; }
        }

        public string DisplayName { get; set; }
    }

    public class TreeNodeOptionSeperator : ITreeNodeOption
    {
        public string OptionType
        {
            get { return "seperator"; }
        }

        public string DisplayName { get; set; }
    }
}
