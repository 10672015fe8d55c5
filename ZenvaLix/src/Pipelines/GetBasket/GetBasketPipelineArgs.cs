/*
 * Carries the get-basket request and response through the pipeline as one subject; the constructor
 * assigns both, and outside code can read but not replace them.
 */
namespace ZenvaLix.Pipelines.GetBasket
{
    public class GetBasketPipelineArgs : IPipelineArgs<GetBasketRequest, GetBasketResponse> 
    {
        public GetBasketPipelineArgs(GetBasketRequest getBasketRequest, GetBasketResponse getBasketResponse)
        {
            Request = getBasketRequest;
            Response = getBasketResponse;
        }

        public GetBasketRequest Request
        {
            get;
            private set;
        }

        public GetBasketResponse Response
        {
            get;
            private set;
        }
    }
}
