/*
 * Holds a reading and a writing Side, fixed by the constructor. Other maps A to B and any other
 * Side value to A.
 */
namespace ZenvaLix.Search.Models
{
    public struct SidePair
    {
        public SidePair(Side reading, Side writing) : this()
        {
            Reading = reading;
            Writing = writing;
        }

        public Side Reading { get; private set; }

        public Side Writing { get; private set; }
    }

    public static class SideExtensions
    {
        public static Side Other(this Side side)
        {
            return side == Side.A ? Side.B : Side.A;
        }
    }
}
