namespace ZenvaLix.Transactions.Payments.PayEx.Test.PayExBackendService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.ComponentModel;
    using System.CodeDom.Compiler;

    [MessageContractAttribute(WrapperName="AddMultipleOrderLines", WrapperNamespace="http://external.payex.com/PxOrder/", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AddMultipleOrderLinesRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=0)]
        public long accountNumber;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=1)]
        public string orderRef;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=2)]
        public int numberOfItems;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=3)]
        [XmlArrayItemAttribute("ArrayOfString")]
        [XmlArrayItemAttribute(NestingLevel=1)]
        public string[][] orderDetails;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=4)]
        public string hash;
        
        public AddMultipleOrderLinesRequest() {
        }
        
        public AddMultipleOrderLinesRequest(long accountNumber, string orderRef, int numberOfItems, string[][] orderDetails, string hash) {
            this.accountNumber = accountNumber;
            this.orderRef = orderRef;
            this.numberOfItems = numberOfItems;
            this.orderDetails = orderDetails;
            this.hash = hash;
        }
    }
    
    [MessageContractAttribute(WrapperName="Initialize", WrapperNamespace="http://external.payex.com/PxOrder/", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class InitializeRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=0)]
        public long accountNumber;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=1)]
        public string orderType;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=2)]
        public string purchaseOperation;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=3)]
        public int autoRenew;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=4)]
        public string view;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=5)]
        public int period;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=6)]
        public string orderID;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=7)]
        public string productNumber;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=8)]
        public string subscriptionNumber;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=9)]
        public int price;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=10)]
        public string priceArgList;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=11)]
        public int vat;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=12)]
        public string description;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=13)]
        public string returnURL;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=14)]
        public int checkPeriod;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=15)]
        public string externalID;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=16)]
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

    [MessageContractAttribute(WrapperName="Initialize2", WrapperNamespace="http://external.payex.com/PxOrder/", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class Initialize2 {
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=0)]
        public long accountNumber;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=1)]
        public string orderType;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=2)]
        public string purchaseOperation;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=3)]
        public int autoRenew;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=4)]
        public string view;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=5)]
        public int period;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=6)]
        public string orderID;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=7)]
        public string productNumber;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=8)]
        public string subscriptionNumber;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=9)]
        public int price;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=10)]
        public string priceArgList;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=11)]
        public int vat;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=12)]
        public string description;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=13)]
        public string returnURL;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=14)]
        public int checkPeriod;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=15)]
        public string externalID;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=16)]
        public int initialDiscount;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=17)]
        public string expireDate;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=18)]
        public int expireDateType;
        
        [MessageBodyMemberAttribute(Namespace="http://external.payex.com/PxOrder/", Order=19)]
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
}
