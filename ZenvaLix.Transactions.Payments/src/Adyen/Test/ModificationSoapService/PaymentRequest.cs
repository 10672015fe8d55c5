namespace ZenvaLix.Transactions.Payments.Adyen.Test.ModificationSoapService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PaymentRequest", Namespace="http://payment.services.adyen.com")]
    public class PaymentRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Amount additionalAmountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private anyType2anyTypeMap additionalDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Amount amountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BankAccount bankAccountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BrowserInfo browserInfoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Card cardField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ForexQuote dccQuoteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Address deliveryAddressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ELV elvField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Nullable<int> fraudOffsetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string merchantAccountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ThreeDSecureData mpiDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string orderReferenceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Recurring recurringField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string referenceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string selectedBrandField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string selectedRecurringDetailReferenceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string sessionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string shopperEmailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string shopperIPField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string shopperInteractionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string shopperReferenceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string shopperStatementField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Amount additionalAmount {
            get {
                return this.additionalAmountField;
            }
            set {
                if ((object.ReferenceEquals(this.additionalAmountField, value) != true)) {
                    this.additionalAmountField = value;
                    this.RaisePropertyChanged("additionalAmount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public anyType2anyTypeMap additionalData {
            get {
                return this.additionalDataField;
            }
            set {
                if ((object.ReferenceEquals(this.additionalDataField, value) != true)) {
                    this.additionalDataField = value;
                    this.RaisePropertyChanged("additionalData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Amount amount {
            get {
                return this.amountField;
            }
            set {
                if ((object.ReferenceEquals(this.amountField, value) != true)) {
                    this.amountField = value;
                    this.RaisePropertyChanged("amount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BankAccount bankAccount {
            get {
                return this.bankAccountField;
            }
            set {
                if ((object.ReferenceEquals(this.bankAccountField, value) != true)) {
                    this.bankAccountField = value;
                    this.RaisePropertyChanged("bankAccount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BrowserInfo browserInfo {
            get {
                return this.browserInfoField;
            }
            set {
                if ((object.ReferenceEquals(this.browserInfoField, value) != true)) {
                    this.browserInfoField = value;
                    this.RaisePropertyChanged("browserInfo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Card card {
            get {
                return this.cardField;
            }
            set {
                if ((object.ReferenceEquals(this.cardField, value) != true)) {
                    this.cardField = value;
                    this.RaisePropertyChanged("card");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ForexQuote dccQuote {
            get {
                return this.dccQuoteField;
            }
            set {
                if ((object.ReferenceEquals(this.dccQuoteField, value) != true)) {
                    this.dccQuoteField = value;
                    this.RaisePropertyChanged("dccQuote");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Address deliveryAddress {
            get {
                return this.deliveryAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.deliveryAddressField, value) != true)) {
                    this.deliveryAddressField = value;
                    this.RaisePropertyChanged("deliveryAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ELV elv {
            get {
                return this.elvField;
            }
            set {
                if ((object.ReferenceEquals(this.elvField, value) != true)) {
                    this.elvField = value;
                    this.RaisePropertyChanged("elv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> fraudOffset {
            get {
                return this.fraudOffsetField;
            }
            set {
                if ((this.fraudOffsetField.Equals(value) != true)) {
                    this.fraudOffsetField = value;
                    this.RaisePropertyChanged("fraudOffset");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string merchantAccount {
            get {
                return this.merchantAccountField;
            }
            set {
                if ((object.ReferenceEquals(this.merchantAccountField, value) != true)) {
                    this.merchantAccountField = value;
                    this.RaisePropertyChanged("merchantAccount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ThreeDSecureData mpiData {
            get {
                return this.mpiDataField;
            }
            set {
                if ((object.ReferenceEquals(this.mpiDataField, value) != true)) {
                    this.mpiDataField = value;
                    this.RaisePropertyChanged("mpiData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string orderReference {
            get {
                return this.orderReferenceField;
            }
            set {
                if ((object.ReferenceEquals(this.orderReferenceField, value) != true)) {
                    this.orderReferenceField = value;
                    this.RaisePropertyChanged("orderReference");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Recurring recurring {
            get {
                return this.recurringField;
            }
            set {
                if ((object.ReferenceEquals(this.recurringField, value) != true)) {
                    this.recurringField = value;
                    this.RaisePropertyChanged("recurring");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string reference {
            get {
                return this.referenceField;
            }
            set {
                if ((object.ReferenceEquals(this.referenceField, value) != true)) {
                    this.referenceField = value;
                    this.RaisePropertyChanged("reference");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string selectedBrand {
            get {
                return this.selectedBrandField;
            }
            set {
                if ((object.ReferenceEquals(this.selectedBrandField, value) != true)) {
                    this.selectedBrandField = value;
                    this.RaisePropertyChanged("selectedBrand");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string selectedRecurringDetailReference {
            get {
                return this.selectedRecurringDetailReferenceField;
            }
            set {
                if ((object.ReferenceEquals(this.selectedRecurringDetailReferenceField, value) != true)) {
                    this.selectedRecurringDetailReferenceField = value;
                    this.RaisePropertyChanged("selectedRecurringDetailReference");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string sessionId {
            get {
                return this.sessionIdField;
            }
            set {
                if ((object.ReferenceEquals(this.sessionIdField, value) != true)) {
                    this.sessionIdField = value;
                    this.RaisePropertyChanged("sessionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string shopperEmail {
            get {
                return this.shopperEmailField;
            }
            set {
                if ((object.ReferenceEquals(this.shopperEmailField, value) != true)) {
                    this.shopperEmailField = value;
                    this.RaisePropertyChanged("shopperEmail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string shopperIP {
            get {
                return this.shopperIPField;
            }
            set {
                if ((object.ReferenceEquals(this.shopperIPField, value) != true)) {
                    this.shopperIPField = value;
                    this.RaisePropertyChanged("shopperIP");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string shopperInteraction {
            get {
                return this.shopperInteractionField;
            }
            set {
                if ((object.ReferenceEquals(this.shopperInteractionField, value) != true)) {
                    this.shopperInteractionField = value;
                    this.RaisePropertyChanged("shopperInteraction");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string shopperReference {
            get {
                return this.shopperReferenceField;
            }
            set {
                if ((object.ReferenceEquals(this.shopperReferenceField, value) != true)) {
                    this.shopperReferenceField = value;
                    this.RaisePropertyChanged("shopperReference");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string shopperStatement {
            get {
                return this.shopperStatementField;
            }
            set {
                if ((object.ReferenceEquals(this.shopperStatementField, value) != true)) {
                    this.shopperStatementField = value;
                    this.RaisePropertyChanged("shopperStatement");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
