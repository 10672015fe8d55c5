/*
 * Renders product reviews and their comments through a repeater, with protected helpers that turn
 * a review or comment into display text: product name headings, reviewer names, star ratings,
 * helpful-vote counts, and the images and classes of the approve and unapprove buttons.
 * ProductName and ClassForProductName share productNamePrev across items, so their results depend
 * on the order items are bound and on calling them as a pair. ItemDataBound counts bound items and
 * shows the footer's no-reviews label when no review was bound.
 * DisplayOnlyCommentsWithStatusNewAndReported narrows which comments GetComments returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Infrastructure;
using ZenvaLix.Catalog.Status;
using ZenvaLix.Runtime;

namespace ZenvaLix.Web.UI.Catalog
{
    public class ProductReviewList : UserControl
    {
        /// <summary>
        /// Grey images mark a button that doesn't match the current status; a colored tick or cross
        /// shows the status the review has, as SetImageSrc picks them.
        /// </summary>
        private const string TICK_GREY_IMG = "../images/ui/tick_grey.png";

        private const string CROSS_GREY_IMG = "../images/ui/cross_grey.png";

        private const string TICK_IMG = "../images/ui/tick.png";

        private const string CROSS_IMG = "../images/ui/cross.png";

        protected Repeater ProductReviewRepeater;

        public ICollection<ProductReview> DataSource
        {
            // Returns null when the repeater's source is not an ICollection<ProductReview>.
            get { return ProductReviewRepeater.DataSource as ICollection<ProductReview>; }
            set { ProductReviewRepeater.DataSource = value; }
        }

        protected virtual ITextSanitizer TextSanitizer
        {
            // Resolved from the object factory on every access.
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        public bool DisplayProductName { get; set; }

        public bool NewComments { get; set; }

        public bool DisplayOnlyCommentsWithStatusNewAndReported { get; set; }

        public string NoReviewText { get; set; }

        private int _reviewItemCounter;
        /// <summary>
        /// Raised once per ItemDataBound call, which the repeater makes for header and footer items
        /// as well as data items.
        /// </summary>
        public int ReviewItemCounter
        {
            get { return _reviewItemCounter; }
            set { _reviewItemCounter = value; }
        }

        /// <summary>
        /// Calls ProductName for its effect on productNamePrev, then restores the previous value
        /// when a name would be shown, so a later ProductName call for the same review still sees
        /// the name as new.
        /// </summary>
        protected string ClassForProductName(ProductReview productReview)
        {
            string productNamePrevTemp = productNamePrev;
            if (!string.IsNullOrWhiteSpace(ProductName(productReview)))
            {
                productNamePrev = productNamePrevTemp;
                return "view-product-name";
            }

            return "";
        }

        /// <summary>
        /// Name of the last product whose heading was shown; null until the first review is
        /// rendered.
        /// </summary>
        string productNamePrev;
        protected string ProductName(ProductReview productReview)
        {
            // Consecutive reviews of the same product name show the heading once. Example: names
            // Shirt, Shirt, Shoe give the SKU and name, then an empty string, then the Shoe SKU
            // and name; the comparison uses Name only and is case-sensitive.
            string productNametemp = productReview.Product.Name;
            if (productNamePrev == null)
            {
                productNamePrev = productNametemp;
                return TextSanitizer.SanitizeOutput(productReview.Product.Sku + " " + productNametemp);
            }
            else
            {
                if (productNametemp.Equals(productNamePrev))
                {
                    return "";
                }
                else
                {
                    productNamePrev = productNametemp;
                    return TextSanitizer.SanitizeOutput(productReview.Product.Sku + " " + productNametemp);
                }
            }
        }

        protected ProductReview AsProductReview(object productReview)
        {
            return productReview as ProductReview;
        }

        /// <summary>
        /// Returns a class for a button that would change the status: for an approved review only
        /// Unapprove gets unapproved, for an unapproved one only Approve gets approved, and New or
        /// ReportedAsAbuse reviews get both. Any other status or action gives an empty string.
        /// </summary>
        protected string SetImageClass(string classStatusName, string action)
        {
            string imageClass = "";
            if (classStatusName == ProductReviewStatusCode.Approved.ToString())
            {
                if (action == "Approve")
                {
                    imageClass = "";
                }
                if (action == "Unapprove")
                {
                    imageClass = "unapproved";
                }
            }
            if (classStatusName == ProductReviewStatusCode.Unapproved.ToString())
            {
                if (action == "Approve")
                {
                    imageClass = "approved";
                }
                if (action == "Unapprove")
                {
                    imageClass = "";
                }
            }
            if (classStatusName == ProductReviewStatusCode.New.ToString() || classStatusName == ProductReviewStatusCode.ReportedAsAbuse.ToString())
            {
                if (action == "Approve")
                {
                    imageClass = "approved";
                }
                if (action == "Unapprove")
                {
                    imageClass = "unapproved";
                }
            }

            return imageClass;
        }

        /// <summary>
        /// New and ReportedAsAbuse show both buttons grey; Approved shows a colored tick and
        /// Unapproved a colored cross, each with the other button grey.
        /// </summary>
        protected string SetImageSrc(string imageStatusName, string action)
        {
            string path = "";
            if (imageStatusName == ProductReviewStatusCode.New.ToString() || imageStatusName == ProductReviewStatusCode.ReportedAsAbuse.ToString())
            {
                if (action == "Approve")
                {
                    path = TICK_GREY_IMG;
                }
                if (action == "Unapprove")
                {
                    path = CROSS_GREY_IMG;
                }
            }
            if (imageStatusName == ProductReviewStatusCode.Approved.ToString())
            {
                if (action == "Approve")
                {
                    path = TICK_IMG;
                }
                if (action == "Unapprove")
                {
                    path = CROSS_GREY_IMG;
                }
            }
            if (imageStatusName == ProductReviewStatusCode.Unapproved.ToString())
            {
                if (action == "Approve")
                {
                    path = TICK_GREY_IMG;
                }
                if (action == "Unapprove")
                {
                    path = CROSS_IMG;
                }
            }

            return path;
        }

        /// <summary>
        /// Builds a leading space, the non-blank name parts separated by spaces and a trailing
        /// comma; with only a last name the result is a space, that name and a comma.
        /// </summary>
        protected string GetFullName(ProductReview productReview)
        {
            //returnText is initially empty, so if the context does not continue this will be returned.
            string returnText = "";
            //check if the customer is actually there
            if (productReview.Customer != null)
            {
                //if fistname is there add it
                if (!string.IsNullOrWhiteSpace(productReview.Customer.FirstName))
                {
                    returnText = returnText + " " + productReview.Customer.FirstName;
                }
                //if lastname is there add it
                if (!string.IsNullOrWhiteSpace(productReview.Customer.LastName))
                {
                    returnText = returnText + " " + productReview.Customer.LastName;
                }
                //add the ',' after the last word
                returnText = returnText + ",";
            }

            return TextSanitizer.SanitizeOutput(returnText);
        }

        protected string GetFullName(ProductReviewComment productReviewComment)
        {
            //returnText is initially empty, so if the context does not continue this will be returned.
            string returnText = "";
            //check if the customer is actually there
            if (productReviewComment.Customer != null)
            {
                // Unlike the review overload, blank name parts are not dropped, so a customer with
                // neither name gives two spaces and a comma.
                returnText = " " + productReviewComment.Customer.FirstName + " " + productReviewComment.Customer.LastName + ",";
            }

            return TextSanitizer.SanitizeOutput(returnText);
        }

        protected ProductReviewComment AsProductReviewComment(object productReviewComment)
        {
            return productReviewComment as ProductReviewComment;
        }

        protected string GetHelpfulImage(ProductReviewComment productReviewComment)
        {
            // Helpful wins when both flags are set; a comment with neither gets an empty path.
            string returnImage = "";

            //check if the comment has any helpful votes
            if (productReviewComment.Helpful)
            {
                returnImage = "../images/thumb_up.png";
            }
            //if no helpful votes, then check for unhelpful ones
            else if (productReviewComment.Unhelpful)
            {
                returnImage = "../images/thumb_down.png";
            }

            return returnImage;
        }

        protected string HelpfulVotesVsTotalVotes(ProductReview productReview)
        {
            int helpfulCounter = 0, totalCounter = 0;

            // A helpful comment counts toward both totals, an unhelpful one only toward the total,
            // and a comment with neither is left out. Example: a helpful, an unhelpful and an
            // unvoted comment give 1 of 2.
            foreach (ProductReviewComment productReviewComment in productReview.Comments)
            {
                if (productReviewComment.Helpful)
                {
                    helpfulCounter++;
                    totalCounter++;
                }
                else if (productReviewComment.Unhelpful)
                {
                    totalCounter++;
                }
            }

            // The connecting words come from local resources and are empty when missing.
            return string.Format("{0} {1} {2} {3}", helpfulCounter, GetResourceKey("of"), totalCounter, GetResourceKey("people found this review helpful"));
        }

        protected string RatingImages(ProductReview productReview)
        {
            //5 possible stars, every 20 is a star.

            float? r = productReview.Rating / 20f;
            int i = 0;

            // Example: rating 70 gives r = 3.5, lowered to 2.5; the loop then runs for a = 0, 1,
            // 2, drawing three full stars, the fraction adds a half star, and one grey star fills
            // to five. Rating 60 gives 3 with no fraction: three full stars and two grey.
            if (r % 1 != 0)
            {
                r -= 1;
            }

            string rReturn = "";

            for (int a = 0; a < r; a++)
            {
                rReturn += "<img src='../images/star.png' alt='Star' />";
                i++;
            }

            if (r % 1 != 0)
            {
                rReturn += "<img src='../images/star_half.png' alt='Star' />";
                i++;
            }

            // Pads with grey stars up to five images; a count already at five adds none.
            if (i < 5)
            {
                for (int a = i; a < 5; a++)
                {
                    rReturn += "<img src='../images/star_grey.png' alt='Star' />";
                }
            }

            return rReturn;
        }

        protected void ProductReviewRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            this.ReviewItemCounter ++;
            Repeater rptr = sender as Repeater;
            // Repeater.Items holds only data items, so a zero count when the footer binds means no
            // review was bound and the no-reviews label is shown.
            if (rptr != null && rptr.Items.Count < 1)
            {
                if (e.Item.ItemType == ListItemType.Footer)
                {
                    Label NoReviewsLabel = e.Item.FindControl("NoReviewsLabel") as Label;
                    if (NoReviewsLabel != null)
                    {
                        NoReviewsLabel.Visible = true;
                    }
                }
            }
        }

        protected IEnumerable<ProductReviewComment> GetComments(ProductReview productReview)
        {
            // Filters by status name, keeping only New and ReportedAsAbuse comments.
            if (DisplayOnlyCommentsWithStatusNewAndReported)
            {
                return productReview.Comments.Where(x => x.ProductReviewStatus.Name == ProductReviewStatusCode.New.ToString() ||
                    x.ProductReviewStatus.Name == ProductReviewStatusCode.ReportedAsAbuse.ToString());
            }
            else
            {
                return productReview.Comments;
            }
        }

        protected string GetResourceKey(string name)
        {
            // Missing or non-string resources give an empty string rather than null.
            return (this.GetLocalResourceObject(name) as string) ?? string.Empty;
        }

        protected bool CanEditProduct()
        {
            // Same product-delete check on the current catalog that ProductReviewHandler uses
            // before changing a review.
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var catalogContext = ObjectFactory.Instance.Resolve<ICatalogContext>();
            return securityService.CanDeleteProduct(catalogContext.CurrentCatalog);
        }

    }
}
