/*
 * Renders a product review as a "productReview" XmlElement. The review's fields become attributes,
 * and helpful and unhelpful votes are counted from the comments. Every comment is rendered into a
 * child "comments" element by the injected comment renderer. The customer, when present, is
 * appended by the customer renderer.
 */
using System.Xml;
using ZenvaLix.Catalog.Status;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Xslt.Rendering
{
	public class ProductReviewRenderer : XmlRenderer<ProductReview>
	{
		private readonly IXmlRenderer<ProductReviewComment> _productReviewCommentRenderer;
		private readonly IXmlRenderer<Customer> _customerRenderer;
		
		public ProductReviewRenderer(IXmlRenderer<ProductReviewComment> productReviewCommentRenderer, IXmlRenderer<Customer> customerRenderer)
		{
			_productReviewCommentRenderer = productReviewCommentRenderer;
			_customerRenderer = customerRenderer;
		}

		public override XmlElement Render(XmlDocument document, ProductReview source, int index)
		{
			XmlElement productReviewXml = document.CreateElement("productReview");
			AddAttribute(document, productReviewXml, "index", index);
			AddAttribute(document, productReviewXml, "id", source.ProductReviewId);
			AddAttribute(document, productReviewXml, "rating", source.Rating);
			AddAttribute(document, productReviewXml, "createdOn", source.CreatedOn);
			AddAttribute(document, productReviewXml, "modifiedOn", source.ModifiedOn);
			AddAttribute(document, productReviewXml, "modifiedBy", source.ModifiedBy);
			AddAttribute(document, productReviewXml, "cultureCode", source.CultureCode);
			AddAttribute(document, productReviewXml, "ip", source.Ip);
			AddAttribute(document, productReviewXml, "status", source.ProductReviewStatus.Name);
			AddAttribute(document, productReviewXml, "reviewHeadline", source.ReviewHeadline);
			AddAttribute(document, productReviewXml, "reviewText", source.ReviewText);

			int helpful = 0;
			int notHelpful = 0;

			// Only comments whose status name equals Approved or ReportedAsAbuse are counted. The
			// comparison is ordinal against the enum names.
			foreach (ProductReviewComment comment in source.Comments)
			{
				if (comment.ProductReviewStatus.Name != ProductReviewStatusCode.Approved.ToString() && comment.ProductReviewStatus.Name != ProductReviewStatusCode.ReportedAsAbuse.ToString())
					continue;

				// A comment flagged both Helpful and Unhelpful counts only as helpful. One with
				// neither flag is not counted.
				if (comment.Helpful)
				{
					helpful++;
				}
				else if (comment.Unhelpful)
				{
					notHelpful++;
				}
			}
			AddAttribute(document, productReviewXml, "helpful", helpful);
			AddAttribute(document, productReviewXml, "unhelpful", notHelpful);

			// Unlike the tally above, this loop renders every comment whatever its status, with
			// indexes starting at zero.
			int commentIndex = 0;
			XmlElement commentsXml = document.CreateElement("comments");
			foreach (ProductReviewComment comment in source.Comments)
			{
				commentsXml.AppendChild(_productReviewCommentRenderer.Render(document, comment, commentIndex++));
			}
			// The "comments" element is appended even when the review has no comments.
			productReviewXml.AppendChild(commentsXml);

			// No customer element is written when the review has no customer. When there is one,
			// it is rendered with index 0.
			if (source.Customer != null)
			{
				productReviewXml.AppendChild(_customerRenderer.Render(document, source.Customer, 0));
			}

			return productReviewXml;
		}
	}
}
