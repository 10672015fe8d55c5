namespace ZenvaLix.Transactions.Payments.PayEx.PayExBackendService
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [MessageContract(WrapperName = "Initialize", WrapperNamespace = "http://external.payex.com/PxOrder/", IsWrapped = true)]
    public class InitializeRequest
    {
        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 0)]
        public long accountNumber;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 1)]
        public string orderType;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 2)]
        public string purchaseOperation;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 3)]
        public int autoRenew;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 4)]
        public string view;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 5)]
        public int period;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 6)]
        public string orderID;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 7)]
        public string productNumber;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 8)]
        public string subscriptionNumber;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 9)]
        public int price;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 10)]
        public string priceArgList;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 11)]
        public int vat;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 12)]
        public string description;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 13)]
        public string returnURL;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 14)]
        public int checkPeriod;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 15)]
        public string externalID;

        [MessageBodyMember(Namespace = "http://external.payex.com/PxOrder/", Order = 16)]
        public string hash;

        public InitializeRequest()
        {
        }

        public InitializeRequest(long accountNumber, string orderType, string purchaseOperation, int autoRenew, string view, int period, string orderID, string productNumber, string subscriptionNumber, int price, string priceArgList, int vat, string description, string returnURL, int checkPeriod, string externalID, string hash)
        {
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
