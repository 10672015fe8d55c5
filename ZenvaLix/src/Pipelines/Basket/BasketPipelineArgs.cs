namespace ZenvaLix.Pipelines.Basket
{
    /// <summary>
    /// Holds the request and response shared by the tasks of this pipeline.
    /// </summary>
    public class BasketPipelineArgs : IPipelineArgs<BasketRequest, BasketResponse>
    {
        public BasketPipelineArgs(BasketRequest request, BasketResponse response)
        {
            Request = request;
            Response = response;
        }

        public BasketRequest Request
        {
            get;
            private set;
        }

        public BasketResponse Response
        {
            get;
            private set;
        }
    }
}
