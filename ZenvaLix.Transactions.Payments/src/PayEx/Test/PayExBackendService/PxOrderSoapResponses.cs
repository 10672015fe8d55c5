// Written for the build: the two response message contracts of the PayEx test service reference that its contract and client
// (PxOrderSoap.cs, PxOrderSoapClient.cs) use and that are nowhere under this namespace; they have the shape of the same
// messages in the live reference (src/PayEx/PayExBackendService: Initialize2.cs, Reference.cs), generated from the same service.
namespace ZenvaLix.Transactions.Payments.PayEx.Test.PayExBackendService {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Initialize2Response", WrapperNamespace="http://external.payex.com/PxOrder/", IsWrapped=true)]
    public class Initialize21 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=0)]
        public string Initialize2Result;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddMultipleOrderLinesResponse", WrapperNamespace="http://external.payex.com/PxOrder/", IsWrapped=true)]
    public class AddMultipleOrderLinesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=0)]
        public string AddMultipleOrderLinesResult;
    }
}
