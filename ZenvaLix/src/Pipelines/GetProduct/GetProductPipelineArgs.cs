/*
 * Wraps the get-product request and its response as the single subject passed to pipeline tasks;
 * both are fixed at construction.
 */
namespace ZenvaLix.Pipelines.GetProduct
{
    public class GetProductPipelineArgs : IPipelineArgs<GetProductRequest, GetProductResponse>
    {
        public GetProductPipelineArgs(GetProductRequest request, GetProductResponse response)
        {
            Request = request;
            Response = response;
        }

        public GetProductRequest Request
        {
            get;
            private set;
        }

        public GetProductResponse Response
        {
            get;
            private set;

        }
    }
}
