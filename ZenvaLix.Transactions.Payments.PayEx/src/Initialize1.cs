namespace ZenvaLix.Transactions.Payments.PayEx.PayEx.Test.PayExBackendService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class Initialize1 {
        
        private long accountNumberField;
        
        private string orderTypeField;
        
        private string purchaseOperationField;
        
        private int autoRenewField;
        
        private string viewField;
        
        private int periodField;
        
        private string orderIDField;
        
        private string productNumberField;
        
        private string subscriptionNumberField;
        
        private int priceField;
        
        private string priceArgListField;
        
        private int vatField;
        
        private string descriptionField;
        
        private string returnURLField;
        
        private int checkPeriodField;
        
        private string externalIDField;
        
        private string hashField;
        
        /// <remarks/>
        public long accountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string orderType {
            get {
                return this.orderTypeField;
            }
            set {
                this.orderTypeField = value;
            }
        }
        
        /// <remarks/>
        public string purchaseOperation {
            get {
                return this.purchaseOperationField;
            }
            set {
                this.purchaseOperationField = value;
            }
        }
        
        /// <remarks/>
        public int autoRenew {
            get {
                return this.autoRenewField;
            }
            set {
                this.autoRenewField = value;
            }
        }
        
        /// <remarks/>
        public string view {
            get {
                return this.viewField;
            }
            set {
                this.viewField = value;
            }
        }
        
        /// <remarks/>
        public int period {
            get {
                return this.periodField;
            }
            set {
                this.periodField = value;
            }
        }
        
        /// <remarks/>
        public string orderID {
            get {
                return this.orderIDField;
            }
            set {
                this.orderIDField = value;
            }
        }
        
        /// <remarks/>
        public string productNumber {
            get {
                return this.productNumberField;
            }
            set {
                this.productNumberField = value;
            }
        }
        
        /// <remarks/>
        public string subscriptionNumber {
            get {
                return this.subscriptionNumberField;
            }
            set {
                this.subscriptionNumberField = value;
            }
        }
        
        /// <remarks/>
        public int price {
            get {
                return this.priceField;
            }
            set {
                this.priceField = value;
            }
        }
        
        /// <remarks/>
        public string priceArgList {
            get {
                return this.priceArgListField;
            }
            set {
                this.priceArgListField = value;
            }
        }
        
        /// <remarks/>
        public int vat {
            get {
                return this.vatField;
            }
            set {
                this.vatField = value;
            }
        }
        
        /// <remarks/>
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string returnURL {
            get {
                return this.returnURLField;
            }
            set {
                this.returnURLField = value;
            }
        }
        
        /// <remarks/>
        public int checkPeriod {
            get {
                return this.checkPeriodField;
            }
            set {
                this.checkPeriodField = value;
            }
        }
        
        /// <remarks/>
        public string externalID {
            get {
                return this.externalIDField;
            }
            set {
                this.externalIDField = value;
            }
        }
        
        /// <remarks/>
        public string hash {
            get {
                return this.hashField;
            }
            set {
                this.hashField = value;
            }
        }
    }
}
