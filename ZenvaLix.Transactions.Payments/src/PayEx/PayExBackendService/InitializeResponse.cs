namespace ZenvaLix.Transactions.Payments.PayEx.PayExBackendService
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [MessageContract(WrapperName = "InitializeResponse", WrapperNamespace = "http://external.payex.com/PxOrder/", IsWrapped = true)]
    public class InitializeResponse
    {
        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 0)]
        public string InitializeResult;

        public InitializeResponse()
        {
        }

        public InitializeResponse(string InitializeResult)
        {
            this.InitializeResult = InitializeResult;
        }
    }
}
