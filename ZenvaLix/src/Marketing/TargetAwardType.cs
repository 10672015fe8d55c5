namespace ZenvaLix.Marketing
{
	/// <summary>
	/// The three types of targets or awards.
	/// This enumerator defines the three types of targets or awards that 
	/// it will be valid to make. This enumerator is not to be changed 
	/// without corresponding changes in all related places. 
	/// </summary>
	public enum TargetAwardType
	{
		/// <summary>
		/// Indicates the target is used for displaying a campaign item.
		/// </summary>
		Display,

        /// <summary>
        /// Indicates the target is used for applying a campaign item.
        /// </summary>
        Apply,

        /// <summary>
        /// Indicates the target is an award (which is always applied).
        /// </summary>
        Award
    }
}
