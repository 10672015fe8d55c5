namespace ZenvaLix.Transactions.Payments.PayEx.PayExBackendService {
    using System.ServiceModel;
    using System.ComponentModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Initialize2", WrapperNamespace="http://external.payex.com/PxOrder/", IsWrapped=true)]
    public class Initialize2 {
        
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
        public int initialDiscount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=17)]
        public string expireDate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=18)]
        public int expireDateType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=19)]
        public string hash;
        
        public Initialize2() {
        }
        
        public Initialize2(long accountNumber, string orderType, string purchaseOperation, int autoRenew, string view, int period, string orderID, string productNumber, string subscriptionNumber, int price, string priceArgList, int vat, string description, string returnURL, int checkPeriod, string externalID, int initialDiscount, string expireDate, int expireDateType, string hash) {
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
            this.initialDiscount = initialDiscount;
            this.expireDate = expireDate;
            this.expireDateType = expireDateType;
            this.hash = hash;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Initialize2Response", WrapperNamespace="http://external.payex.com/PxOrder/", IsWrapped=true)]
    public class Initialize21 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=0)]
        public string Initialize2Result;
        
        public Initialize21() {
        }
        
        public Initialize21(string Initialize2Result) {
            this.Initialize2Result = Initialize2Result;
        }
    }
}
