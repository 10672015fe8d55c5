/*
 * Holds which side, A or B, is active and serializes writes with one lock.
 * WriteToInactiveAndToggle flips the side only if the action returns. WriteToActive runs on the
 * active side outside the lock, then on the other side inside it.
 */
using System;

namespace ZenvaLix.Search.Lucene.Toggle
{
    public class SimpleToggle
    {
        protected readonly object Door = new object();

        protected Side Side;

        public Side Active => Side;

        public void WriteToInactiveAndToggle(Action<Side> action)
        {
            lock (Door)
            {
                action.Invoke(Active.Other());
                Side = Active.Other();
            }
        }

        protected void WriteToActive(Action<Side> action)
        {
            var side = Active;
            action.Invoke(side);
            lock (Door)
            {
                action.Invoke(side.Other());
            }
        }
    }

    public static class SideExtensions
    {
        public static Side Other(this Side side)
        {
            return side == Side.A ? Side.B : Side.A;
        }
    }
}
