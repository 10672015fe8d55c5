/*
 * Pairs a create-basket request with its response object for the pipeline; the constructor sets
 * both, and private setters keep them fixed afterwards.
 */
namespace ZenvaLix.Pipelines.CreateBasket
{
    public class CreateBasketArgs : IPipelineArgs<CreateBasketRequest, CreateBasketResponse>
    {
        public CreateBasketArgs(CreateBasketRequest request, CreateBasketResponse response)
        {
            Request = request;
            Response = response;
        }

        public CreateBasketRequest Request
        {
            get;
            private set;
        }

        public CreateBasketResponse Response
        {
            get;
            private set;
        }
    }
}
