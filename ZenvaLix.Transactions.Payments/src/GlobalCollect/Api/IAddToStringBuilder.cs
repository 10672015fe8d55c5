/*
 * Lets an implementer append its own text to a StringBuilder supplied by the caller.
 */
using System.Text;

namespace ZenvaLix.Transactions.Payments.GlobalCollect.Api {
	public interface IAddToStringBuilder {
		void AddToStringBuilder(StringBuilder sb);
	}
}
