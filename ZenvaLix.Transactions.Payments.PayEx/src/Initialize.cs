namespace ZenvaLix.Transactions.Payments.PayEx.PayEx.Test.PayExBackendService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class Initialize {
        
        private long accountNumberField;
        
        private string purchaseOperationField;
        
        private int priceField;
        
        private string priceArgListField;
        
        private string currencyField;
        
        private int vatField;
        
        private string orderIDField;
        
        private string productNumberField;
        
        private string descriptionField;
        
        private string clientIPAddressField;
        
        private string clientIdentifierField;
        
        private string additionalValuesField;
        
        private string externalIDField;
        
        private string returnUrlField;
        
        private string viewField;
        
        private string agreementRefField;
        
        private string cancelUrlField;
        
        private string clientLanguageField;
        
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
        public string purchaseOperation {
            get {
                return this.purchaseOperationField;
            }
            set {
                this.purchaseOperationField = value;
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
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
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
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string clientIPAddress {
            get {
                return this.clientIPAddressField;
            }
            set {
                this.clientIPAddressField = value;
            }
        }
        
        /// <remarks/>
        public string clientIdentifier {
            get {
                return this.clientIdentifierField;
            }
            set {
                this.clientIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public string additionalValues {
            get {
                return this.additionalValuesField;
            }
            set {
                this.additionalValuesField = value;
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
        public string returnUrl {
            get {
                return this.returnUrlField;
            }
            set {
                this.returnUrlField = value;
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
        public string agreementRef {
            get {
                return this.agreementRefField;
            }
            set {
                this.agreementRefField = value;
            }
        }
        
        /// <remarks/>
        public string cancelUrl {
            get {
                return this.cancelUrlField;
            }
            set {
                this.cancelUrlField = value;
            }
        }
        
        /// <remarks/>
        public string clientLanguage {
            get {
                return this.clientLanguageField;
            }
            set {
                this.clientLanguageField = value;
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
