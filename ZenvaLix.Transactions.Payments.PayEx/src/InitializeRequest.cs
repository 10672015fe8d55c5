namespace ZenvaLix.Transactions.Payments.PayEx.PayEx.Test.PayExBackendService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Initialize", WrapperNamespace="http://external.payex.com/PxOrder/", IsWrapped=true)]
    public partial class InitializeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=0)]
        public long accountNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=1)]
        public string orderType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=2)]
        public string purchaseOperation;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=3)]
        public int autoRenew;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=4)]
        public string view;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=5)]
        public int period;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=6)]
        public string orderID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=7)]
        public string productNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=8)]
        public string subscriptionNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=9)]
        public int price;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=10)]
        public string priceArgList;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=11)]
        public int vat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=12)]
        public string description;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=13)]
        public string returnURL;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=14)]
        public int checkPeriod;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=15)]
        public string externalID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=16)]
        public string hash;
        
        public InitializeRequest() {
        }
        
        public InitializeRequest(long accountNumber, string orderType, string purchaseOperation, int autoRenew, string view, int period, string orderID, string productNumber, string subscriptionNumber, int price, string priceArgList, int vat, string description, string returnURL, int checkPeriod, string externalID, string hash) {
            this.accountNumber = accountNumber;
            this.orderType = orderType;
            this.purchaseOperation = purchaseOperation;
            this.autoRenew = autoRenew;
            this.view = view;
            this.period = period;
            this.orderID = orderID;
            this.productNumber = productNumber;
            this.subscriptionNumber = subscriptionNumber;
            this.price = price;
            this.priceArgList = priceArgList;
            this.vat = vat;
            this.description = description;
            this.returnURL = returnURL;
            this.checkPeriod = checkPeriod;
            this.externalID = externalID;
            this.hash = hash;
        }
    }
}
