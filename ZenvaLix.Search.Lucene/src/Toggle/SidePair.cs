/*
 * Pairs a reading Side with a writing Side; both are set only in the constructor.
 */
namespace ZenvaLix.Search.Lucene.Toggle
{
  public struct SidePair
  {
    public SidePair(Side reading, Side writing)
    {
      Reading = reading;
      Writing = writing;
    }

    public Side Reading { get; private set; }
    public Side Writing { get; private set; }
  }
}
