/*
 * Builds a fresh targeting context on each call and passes it through every injected populator in
 * list order, so later populators see what earlier ones set.
 */
using System.Collections.Generic;

namespace ZenvaLix.Marketing.TargetingContextAggregators
{
  public class TargetingContextAggregator : ITargetingContextAggregator
  {
    private readonly IList<ITargetingContextPopulator> _targetingContextPopulators;
    public TargetingContextAggregator(IList<ITargetingContextPopulator> targetingContextPopulators)
    {
      _targetingContextPopulators = targetingContextPopulators;
    }

    public TargetingContext Populate()
    {
      TargetingContext targetingContext = new TargetingContext();

      foreach (ITargetingContextPopulator targetingContextPopulator in _targetingContextPopulators)
      {
        // The return value is ignored, so a populator must change the instance passed in.
        targetingContextPopulator.Populate(targetingContext);
      }

      return targetingContext;
    }
  }
}
