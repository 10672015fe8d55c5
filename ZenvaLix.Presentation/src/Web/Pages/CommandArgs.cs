namespace ZenvaLix.Presentation.Web.Pages
{
    /// <summary>
    /// Passed to ICommands Execute method
    /// </summary>
	public class CommandArgs
    {
        /// <summary>
        /// CommandArgument on Button/ImageButton
        /// </summary>
		public string Argument { get; set; }
	}
}
