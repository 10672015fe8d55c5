/*
 * Bundles the create-customer request and response that each pipeline task receives as its
 * subject; both references are set in the constructor and cannot be reassigned.
 */
namespace ZenvaLix.Pipelines.CreateCustomer
{
    public class CreateCustomerPipelineArgs : IPipelineArgs<CreateCustomerRequest, CreateCustomerResponse>
    {
        public CreateCustomerPipelineArgs(CreateCustomerRequest request, CreateCustomerResponse response)
        {
            Request = request;
            Response = response;
        }

        public CreateCustomerRequest Request
        {
            get;
            private set;
        }

        public CreateCustomerResponse Response
        {
            get;
            private set;
        }
    }
}
