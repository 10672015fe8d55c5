namespace ZenvaLix.Transactions.Payments.GlobalCollect.Api {
	// There are sometimes elements whose tags
	// are dynamic, e.g. paymentProduct6801SpecificInput
	// To save the information, the XmlNode of the
	// parent must be saved.
	// Hence the need for a recursive object.
	public interface IAddExtraData {
		/// <summary>
		/// Receives content s under a tag not known in advance, such as the dynamic ones above.
		/// </summary>
		void AddExtraData(string s, string tag);
	}
}
