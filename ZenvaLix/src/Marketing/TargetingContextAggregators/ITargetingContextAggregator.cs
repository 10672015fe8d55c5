/*
 * Declares building a TargetingContext with no input.
 */
namespace ZenvaLix.Marketing.TargetingContextAggregators
{
    public interface ITargetingContextAggregator
    {
        TargetingContext Populate();
    }
}
