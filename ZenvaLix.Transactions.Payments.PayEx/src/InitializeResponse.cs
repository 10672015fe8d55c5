namespace ZenvaLix.Transactions.Payments.PayEx.Test.PayExBackendService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="InitializeResponse", WrapperNamespace="http://external.payex.com/PxOrder/", IsWrapped=true)]
    public partial class InitializeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=0)]
        public string InitializeResult;
        
        public InitializeResponse() {
        }
        
        public InitializeResponse(string InitializeResult) {
            this.InitializeResult = InitializeResult;
        }
    }
}
