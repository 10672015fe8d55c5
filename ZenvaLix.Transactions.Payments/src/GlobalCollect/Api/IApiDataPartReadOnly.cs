namespace ZenvaLix.Transactions.Payments.GlobalCollect.Api {
	// Sometimes used as class,
	// sometimes as object,
	// sometimes as single value in string.
	// For that reason the namings are vague.

	// The part has a set of tags
	public interface IApiDataPartReadOnly {
		/// <summary>
		/// path locates this part inside doc, so one type can be read from different places.
		/// </summary>
		void FromModifiedXml(ModifiedXmlDocument doc, string path);
	}
}
