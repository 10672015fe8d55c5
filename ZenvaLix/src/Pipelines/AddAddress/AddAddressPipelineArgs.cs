namespace ZenvaLix.Pipelines.AddAddress
{
    /// <summary>
    /// Holds the request and result shared by the tasks of the AddAddress pipeline.
    /// </summary>
    public class AddAddressPipelineArgs : IPipelineArgs<AddAddressRequest, AddAddressResult>
    {
        public AddAddressPipelineArgs(AddAddressRequest request, AddAddressResult response)
        {
            Request = request;
            Response = response;
        }

        public AddAddressRequest Request
        {
            get;
            private set;
        }

        public AddAddressResult Response
        {
            get;
            private set;
        }
    }
}
