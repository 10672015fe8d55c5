/*
 * Flattens a Payment into a payment element made only of attributes, including the ids of its
 * status and payment method, which are read through those related objects.
 */
using System.Xml;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;

namespace ZenvaLix.Xslt.Rendering
{
    public class PaymentRenderer : XmlRenderer<Payment>
    {
		public override XmlElement Render(XmlDocument document, Payment source, int index)
		{
			XmlElement paymentElement = document.CreateElement("payment");
			AddAttribute(document, paymentElement, "id", source.PaymentId);
			AddAttribute(document, paymentElement, "index", index);
		    AddAttribute(document, paymentElement, "transactionId", source.TransactionId);
			AddAttribute(document, paymentElement, "name", source.PaymentMethodName);
			// dateCreated and feePercentage go through the base conversion, so their text is the
			// value's ToString in the current culture, unlike the money fields, which are
			// formatted with ToInvariantString.
			AddAttribute(document, paymentElement, "dateCreated", source.Created);
            AddAttribute(document, paymentElement, "fee", source.Fee.ToInvariantString());
			AddAttribute(document, paymentElement, "feeTotal", source.FeeTotal.ToInvariantString());
			AddAttribute(document, paymentElement, "feePercentage", source.FeePercentage);
			AddAttribute(document, paymentElement, "amount", source.Amount.ToInvariantString());
			// Reads through PaymentStatus and PaymentMethod, so both must be loaded on the
			// payment.
			AddAttribute(document, paymentElement, "statusId", source.PaymentStatus.PaymentStatusId);
			AddAttribute(document, paymentElement, "paymentMethodId", source.PaymentMethod.PaymentMethodId);
		    AddAttribute(document, paymentElement, "referenceId", source.ReferenceId);

			return paymentElement;
		}
    }
}
