/*
 * Carries the update-line-item request and response together as the pipeline subject; the
 * constructor sets both, and private setters keep them from being replaced later.
 */
namespace ZenvaLix.Pipelines.UpdateLineItem
{
    public class UpdateLineItemPipelineArgs : IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>
    {
        public UpdateLineItemPipelineArgs(UpdateLineItemRequest request, UpdateLineItemResponse response)
        {
            Request = request;
            Response = response;
        }

        public UpdateLineItemRequest Request
        {
            get;
            private set;
        }

        public UpdateLineItemResponse Response
        {
            get;
            private set;
        }
    }
}
