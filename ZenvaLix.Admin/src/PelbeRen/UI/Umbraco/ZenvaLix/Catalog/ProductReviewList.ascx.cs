/*
 * A user control that lists product reviews through a repeater: the caller sets DataSource and the
 * display flags, then calls DataBind. The protected helpers turn a review or comment into display
 * strings, such as a product heading, approve/unapprove image paths and CSS classes, reviewer
 * names, a helpful-vote summary and star-rating HTML, and GetComments can narrow the comments to
 * New and Reported ones. Two values carry over between items: productNamePrev, which ProductName
 * uses to show each product heading once per run of reviews, and ReviewItemCounter, which rises
 * once per bound repeater item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Status;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public partial class ProductReviewList : System.Web.UI.UserControl
    {
        /// <summary>
        /// Holds the product name from the previous ProductName call, so its result depends on the
        /// order in which reviews are rendered.
        /// </summary>
        private string productNamePrev;
        public ICollection<ProductReview> DataSource { get; set; }
        public bool DisplayProductName { get; set; }
        public bool NewComments { get; set; }
        public bool DisplayOnlyCommentsWithStatusNewAndReported { get; set; }

        /// <summary>
        /// Starts at 0 and is never reset here, so repeated binds on the same instance keep adding
        /// to it.
        /// </summary>
        private int _reviewItemCounter = 0;
        public int ReviewItemCounter
        {
            get
            {
                return _reviewItemCounter;
            }
            set
            {
                _reviewItemCounter = value;
            }
        }

        /// <summary>
        /// Writes the overview of product review comments and sets the datasource for the repeaters.
        /// </summary>
        public override void DataBind()
        {
            // Set the datasource and bind it to the control(s) inside the grid
            ProductReviewRepeater.DataSource = DataSource;
            // Binds only the repeater, so DataSource must be set before this call.
            ProductReviewRepeater.DataBind();
        }


        /// <summary>
        /// Names are compared only by text. For reviews of "Mug", "Mug" and "Cup" in that order, it
        /// returns "&lt;sku&gt; Mug", "" and "&lt;sku&gt; Cup". A different product with the same
        /// name as the one before is also blanked.
        /// </summary>
        protected string ProductName(ProductReview productReview)
        {
            string productName = productReview.Product.Name;

            if (productNamePrev == null) 
            { 
                productNamePrev = productName;
                return productReview.Product.Sku + " " + productName;
            }

            if (productName.Equals(productNamePrev)) return "";

            productNamePrev = productName;
            return productReview.Product.Sku + " " + productName;
        }

        protected ProductReview AsProductReview(object productReview)
        {
            return (productReview as ProductReview);
        }

        /// <summary>
        /// Picks the CSS class for an action button from the review's status. The button for the
        /// action matching the current state gets no class, the opposite action gets its class, and
        /// New or Reported reviews get both classes. Unknown statuses or actions give "".
        /// </summary>
        protected string SetImageClass(string classStatusName, string action)
        {
            string divClass = "";

            if (classStatusName == ProductReviewStatusCode.Approved.ToString())
            {
                if (action == "Approve") { divClass = ""; }
                if (action == "Unapprove") { divClass = "unapproved"; }
            }

            if (classStatusName == ProductReviewStatusCode.Unapproved.ToString())
            {
                if (action == "Approve") { divClass = "approved"; }
                if (action == "Unapprove") { divClass = ""; }
            }

            if (classStatusName == ProductReviewStatusCode.New.ToString() ||
                classStatusName == ProductReviewStatusCode.Reported.ToString())
            {
                if (action == "Approve") { divClass = "approved"; }
                if (action == "Unapprove") { divClass = "unapproved"; }
            }

            return divClass;
        }

        /// <summary>
        /// Mirrors SetImageClass. The action that matches the current status shows a grey icon, so
        /// Approved with "Approve" gives tick_grey.png. Unknown statuses or actions give "".
        /// </summary>
        protected string SetImageSrc(string imageStatusName, string action)
        {
            string image = "";


            if (imageStatusName == ProductReviewStatusCode.New.ToString() ||
                imageStatusName == ProductReviewStatusCode.Reported.ToString())
            {
                if (action == "Approve") image = "../images/tick.png";
                if (action == "Unapprove") image = "../images/cross.png";
            }

            if (imageStatusName == ProductReviewStatusCode.Approved.ToString())
            {
                if (action == "Approve") image = "../images/tick_grey.png";
                if (action == "Unapprove") image = "../images/cross.png";
            }

            if (imageStatusName == ProductReviewStatusCode.Unapproved.ToString())
            {
                if (action == "Approve") image = "../images/tick.png";
                if (action == "Unapprove") image = "../images/cross_grey.png";
            }
            return image;
        }

        protected string GetFullName(ProductReview productReview)
        {
            string fullName = "";
            // A missing customer gives "". Otherwise the result has a leading space and a trailing
            // comma, as in " First Last,", so it can be placed between other text.
            if (productReview.Customer != null)
                fullName = " " + productReview.Customer.FirstName + " " + productReview.Customer.LastName + ",";

            return fullName;
        }

        protected string GetFullName(ProductReviewComment productReviewComment)
        {
            string fullName = "";
            if (productReviewComment.Customer != null)
                fullName = " " + productReviewComment.Customer.FirstName + " " + productReviewComment.Customer.LastName + ",";

            return fullName;
        }
        protected ProductReviewComment AsProductReviewComment(object productReviewComment)
        {
            return (productReviewComment as ProductReviewComment);
        }

        protected string GetHelpfulImage(ProductReviewComment productReviewComment)
        {
            // Helpful is checked first, so a comment flagged both ways shows the thumbs-up.
            if (productReviewComment.Helpful)
                return "../images/thumb_up.png";
            else if (productReviewComment.Unhelpful)
                return "../images/thumb_down.png";
            else
                return "";
        }

        /// <summary>
        /// Comments marked Helpful count toward both numbers, Unhelpful ones only toward the total,
        /// and unmarked ones toward neither. Helpful, Unhelpful and unmarked comments give "1 of 2
        /// people found this review helpful" when the resources are present.
        /// </summary>
        protected string HelpfulVotesVsTotalVotes(ProductReview productReview)
        {
            int helpfulVotes = 0;
            int totalVotes = 0;

            foreach (ProductReviewComment comment in productReview.Comments)
            {
                if (comment.Helpful)
                {
                    helpfulVotes++;
                    totalVotes++;
                }
                else if (comment.Unhelpful)
                    totalVotes++;
            }
            return helpfulVotes + " " + GetResourceKey("of") + " " + totalVotes + " " + GetResourceKey("people found this review helpful");
        }

        protected string RatingImages(ProductReview productReview)
        {
            // Divides by 20 to map the rating onto five stars, so 100 gives 5.
            float? rating = (productReview.Rating / 20.00F);

            int i = 0;

            // Lowers a fractional value so the loop below draws only the whole stars. For 70, 3.5
            // becomes 2.5, the loop runs for x = 0, 1, 2 to draw three full stars, then one half
            // star and one grey star follow.
            if (rating % 1 != 0) rating -= 1;

            string images = "";

            for (int x = 0; x < rating; x++)
            {
                images += "<img src='../images/star.png' alt='Star' />";
                i++;
            }

            if (rating % 1 != 0)
            {
                images += "<img src='../images/star_half.png' alt='Star' />";
                i++;
            }

            // Pads with grey stars up to five. For 60 that gives three full stars and two grey
            // ones.
            if (i < 5)
            {
                for (int y = i; y < 5; y++)
                    images += "<img src='../images/star_grey.png' alt='Star' />";
            }
            return images;
        }

        protected void ProductReviewRepeater_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Runs once per bound item, including header and footer items if the repeater has
            // them.
            ReviewItemCounter += 1;
        }

        /// <summary>
        /// Matches statuses by name against the enum's names. Without the flag, every comment of
        /// the review is returned.
        /// </summary>
        protected IEnumerable<ProductReviewComment> GetComments(ProductReview productReview)
        {
            // If we are only to display the new comments, filter out all the other comments with the reported status
            if (DisplayOnlyCommentsWithStatusNewAndReported)
                return productReview.Comments.Where(x => x.ProductReviewStatus.Name == ProductReviewStatusCode.New.ToString()
                                                    || x.ProductReviewStatus.Name == ProductReviewStatusCode.Reported.ToString());
            //else return all comments
            return productReview.Comments;
        }

        /// <summary>
        /// Retrieves the local resource string stored under the given key.
        /// </summary>
        /// <returns>Specified resource key or string.Empty</returns>
        protected string GetResourceKey(string name)
        {
            // A missing resource gives an empty string, so text built from it, as in
            // HelpfulVotesVsTotalVotes, keeps its numbers but loses those words.
            return GetLocalResourceObject(name) as string ?? string.Empty;
        }
    }
}
