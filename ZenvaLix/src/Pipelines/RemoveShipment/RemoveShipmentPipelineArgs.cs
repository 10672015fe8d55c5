namespace ZenvaLix.Pipelines.RemoveShipment
{
    /// <summary>
    /// Holds the request and result shared by the tasks of the RemoveShipment pipeline.
    /// </summary>
    public class RemoveShipmentPipelineArgs : IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>
    {
        public RemoveShipmentPipelineArgs(RemoveShipmentRequest request, RemoveShipmentResult response)
        {
            Request = request;
            Response = response;
        }

        public RemoveShipmentRequest Request
        {
            get;
            private set;
        }

        public RemoveShipmentResult Response
        {
            get;
            private set;
        }
    }
}
