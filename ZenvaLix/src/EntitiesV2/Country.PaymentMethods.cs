using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2
{
	public partial class Country
	{
		private ICollection<PaymentMethod> _paymentMethods = new List<PaymentMethod>();

		/// <summary>
		/// The payment methods that name this country among their eligible countries.
		/// </summary>
		public virtual ICollection<PaymentMethod> PaymentMethods
		{
			get { return _paymentMethods; }
			set { _paymentMethods = value; }
		}
	}
}
