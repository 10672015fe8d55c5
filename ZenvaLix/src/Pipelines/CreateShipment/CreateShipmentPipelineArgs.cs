namespace ZenvaLix.Pipelines.CreateShipment
{
    /// <summary>
    /// Holds the request and result shared by the tasks of the CreateShipment pipeline.
    /// </summary>
    public class CreateShipmentPipelineArgs : IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>
    {
        public CreateShipmentPipelineArgs(CreateShipmentRequest request, CreateShipmentResult response)
        {
            Request = request;
            Response = response;
        }

        public CreateShipmentRequest Request
        {
            get;
            private set;
        }

        public CreateShipmentResult Response
        {
            get;
            private set;
        }
    }
}
