namespace ZenvaLix.Transactions
{
    /// <summary>
    /// The rounding rule belongs to the implementation; callers only supply the value to round.
    /// </summary>
    public interface IRoundingService
    {
        /// <summary>
        /// Rounds the specified input according to the specified rounding specification.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>Returns the input rounded.</returns>
        decimal Round(decimal input);
    }
}
