namespace ZenvaLix.Transactions.Payments.Adyen.Test.ModificationSoapService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PaymentRequest3d", Namespace="http://payment.services.adyen.com")]
    public class PaymentRequest3d : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Amount additionalAmountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private anyType2anyTypeMap additionalDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Amount amountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BrowserInfo browserInfoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ForexQuote dccQuoteField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Address deliveryAddressField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> fraudOffsetField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string mdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string merchantAccountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string orderReferenceField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string paResponseField;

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
        public System.Nullable<int> fraudOffset {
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
        public string md {
            get {
                return this.mdField;
            }
            set {
                if ((object.ReferenceEquals(this.mdField, value) != true)) {
                    this.mdField = value;
                    this.RaisePropertyChanged("md");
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
        public string paResponse {
            get {
                return this.paResponseField;
            }
            set {
                if ((object.ReferenceEquals(this.paResponseField, value) != true)) {
                    this.paResponseField = value;
                    this.RaisePropertyChanged("paResponse");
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PaymentResult", Namespace="http://payment.services.adyen.com")]
    public class PaymentResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private anyType2anyTypeMap additionalDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string authCodeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Amount dccAmountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string dccSignatureField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private FraudResult fraudResultField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string issuerUrlField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string mdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string paRequestField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string pspReferenceField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string refusalReasonField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string resultCodeField;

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
        public string authCode {
            get {
                return this.authCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.authCodeField, value) != true)) {
                    this.authCodeField = value;
                    this.RaisePropertyChanged("authCode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Amount dccAmount {
            get {
                return this.dccAmountField;
            }
            set {
                if ((object.ReferenceEquals(this.dccAmountField, value) != true)) {
                    this.dccAmountField = value;
                    this.RaisePropertyChanged("dccAmount");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string dccSignature {
            get {
                return this.dccSignatureField;
            }
            set {
                if ((object.ReferenceEquals(this.dccSignatureField, value) != true)) {
                    this.dccSignatureField = value;
                    this.RaisePropertyChanged("dccSignature");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FraudResult fraudResult {
            get {
                return this.fraudResultField;
            }
            set {
                if ((object.ReferenceEquals(this.fraudResultField, value) != true)) {
                    this.fraudResultField = value;
                    this.RaisePropertyChanged("fraudResult");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string issuerUrl {
            get {
                return this.issuerUrlField;
            }
            set {
                if ((object.ReferenceEquals(this.issuerUrlField, value) != true)) {
                    this.issuerUrlField = value;
                    this.RaisePropertyChanged("issuerUrl");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string md {
            get {
                return this.mdField;
            }
            set {
                if ((object.ReferenceEquals(this.mdField, value) != true)) {
                    this.mdField = value;
                    this.RaisePropertyChanged("md");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string paRequest {
            get {
                return this.paRequestField;
            }
            set {
                if ((object.ReferenceEquals(this.paRequestField, value) != true)) {
                    this.paRequestField = value;
                    this.RaisePropertyChanged("paRequest");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string pspReference {
            get {
                return this.pspReferenceField;
            }
            set {
                if ((object.ReferenceEquals(this.pspReferenceField, value) != true)) {
                    this.pspReferenceField = value;
                    this.RaisePropertyChanged("pspReference");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string refusalReason {
            get {
                return this.refusalReasonField;
            }
            set {
                if ((object.ReferenceEquals(this.refusalReasonField, value) != true)) {
                    this.refusalReasonField = value;
                    this.RaisePropertyChanged("refusalReason");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string resultCode {
            get {
                return this.resultCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.resultCodeField, value) != true)) {
                    this.resultCodeField = value;
                    this.RaisePropertyChanged("resultCode");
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BalanceCheckResponseCode", Namespace="http://payment.services.adyen.com")]
    public enum BalanceCheckResponseCode {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        OK,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NO_BALANCE,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NOT_CHECKED,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NOT_ALLOWED,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Error", Namespace="http://common.services.adyen.com")]
    public enum Error {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotAllowed,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoAmountSpecified,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnableToDetermineVariant,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidMerchantAccount,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequestMissing,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        InternalError,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnableToProcess,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        PaymentDetailsAreNotSupported,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://payment.services.adyen.com", ConfigurationName="Adyen.Test.ModificationSoapService.PaymentPortType")]
    public interface PaymentPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="paymentResult")]
        PaymentResult authorise(PaymentRequest paymentRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="paymentResult")]
        PaymentResult authorise3d(PaymentRequest3d paymentRequest3d);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        ModificationResult authoriseReferral(ModificationRequest modificationRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="response")]
        BalanceCheckResult balanceCheck(BalanceCheckRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        ModificationResult cancel(ModificationRequest modificationRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        ModificationResult cancelOrRefund(ModificationRequest modificationRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        ModificationResult capture(ModificationRequest modificationRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="paymentResult")]
        PaymentResult checkFraud(PaymentRequest paymentRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="response")]
        DirectDebitResponse directdebit(DirectDebitRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="result")]
        FundTransferResult fundTransfer(FundTransferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        ModificationResult refund(ModificationRequest modificationRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="result")]
        PaymentResult refundWithData(PaymentRequest request);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class PaymentPortTypeClient : System.ServiceModel.ClientBase<PaymentPortType>, PaymentPortType {
        
        public PaymentPortTypeClient() {
        }
        
        public PaymentPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PaymentPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PaymentPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PaymentPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public PaymentResult authorise(PaymentRequest paymentRequest) {
            return base.Channel.authorise(paymentRequest);
        }
        
        public PaymentResult authorise3d(PaymentRequest3d paymentRequest3d) {
            return base.Channel.authorise3d(paymentRequest3d);
        }
        
        public ModificationResult authoriseReferral(ModificationRequest modificationRequest) {
            return base.Channel.authoriseReferral(modificationRequest);
        }
        
        public BalanceCheckResult balanceCheck(BalanceCheckRequest request) {
            return base.Channel.balanceCheck(request);
        }
        
        public ModificationResult cancel(ModificationRequest modificationRequest) {
            return base.Channel.cancel(modificationRequest);
        }
        
        public ModificationResult cancelOrRefund(ModificationRequest modificationRequest) {
            return base.Channel.cancelOrRefund(modificationRequest);
        }
        
        public ModificationResult capture(ModificationRequest modificationRequest) {
            return base.Channel.capture(modificationRequest);
        }
        
        public PaymentResult checkFraud(PaymentRequest paymentRequest) {
            return base.Channel.checkFraud(paymentRequest);
        }
        
        public DirectDebitResponse directdebit(DirectDebitRequest request) {
            return base.Channel.directdebit(request);
        }
        
        public FundTransferResult fundTransfer(FundTransferRequest request) {
            return base.Channel.fundTransfer(request);
        }
        
        public ModificationResult refund(ModificationRequest modificationRequest) {
            return base.Channel.refund(modificationRequest);
        }
        
        public PaymentResult refundWithData(PaymentRequest request) {
            return base.Channel.refundWithData(request);
        }
    }
}
