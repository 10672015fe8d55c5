/*
 * Pairs an add-to-basket request with the response that pipeline tasks fill in; both are set once
 * in the constructor, because the setters are private.
 */
namespace ZenvaLix.Pipelines.AddToBasket
{
    public class AddToBasketPipelineArgs : IPipelineArgs<AddToBasketRequest, AddToBasketResponse>
    {
        public AddToBasketPipelineArgs(AddToBasketRequest request, AddToBasketResponse response)
        {
            Request = request;
            Response = response;
        }

        public AddToBasketRequest Request
        {
            get;
            private set;
        }

        public AddToBasketResponse Response
        {
            get;
            private set;
        }
    }
}
