namespace ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessResponse", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
    [System.SerializableAttribute()]
    public class ProcessResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthorizationIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BatchNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ExecutionTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MerchantIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OperationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ResponseCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ResponseSourceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ResponseTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SubTransactionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionIdField;
        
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
        public string AuthorizationId {
            get {
                return this.AuthorizationIdField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthorizationIdField, value) != true)) {
                    this.AuthorizationIdField = value;
                    this.RaisePropertyChanged("AuthorizationId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BatchNumber {
            get {
                return this.BatchNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.BatchNumberField, value) != true)) {
                    this.BatchNumberField = value;
                    this.RaisePropertyChanged("BatchNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ExecutionTime {
            get {
                return this.ExecutionTimeField;
            }
            set {
                if ((this.ExecutionTimeField.Equals(value) != true)) {
                    this.ExecutionTimeField = value;
                    this.RaisePropertyChanged("ExecutionTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MerchantId {
            get {
                return this.MerchantIdField;
            }
            set {
                if ((object.ReferenceEquals(this.MerchantIdField, value) != true)) {
                    this.MerchantIdField = value;
                    this.RaisePropertyChanged("MerchantId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Operation {
            get {
                return this.OperationField;
            }
            set {
                if ((object.ReferenceEquals(this.OperationField, value) != true)) {
                    this.OperationField = value;
                    this.RaisePropertyChanged("Operation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ResponseCode {
            get {
                return this.ResponseCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.ResponseCodeField, value) != true)) {
                    this.ResponseCodeField = value;
                    this.RaisePropertyChanged("ResponseCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ResponseSource {
            get {
                return this.ResponseSourceField;
            }
            set {
                if ((object.ReferenceEquals(this.ResponseSourceField, value) != true)) {
                    this.ResponseSourceField = value;
                    this.RaisePropertyChanged("ResponseSource");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ResponseText {
            get {
                return this.ResponseTextField;
            }
            set {
                if ((object.ReferenceEquals(this.ResponseTextField, value) != true)) {
                    this.ResponseTextField = value;
                    this.RaisePropertyChanged("ResponseText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SubTransactionId {
            get {
                return this.SubTransactionIdField;
            }
            set {
                if ((object.ReferenceEquals(this.SubTransactionIdField, value) != true)) {
                    this.SubTransactionIdField = value;
                    this.RaisePropertyChanged("SubTransactionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TransactionId {
            get {
                return this.TransactionIdField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionIdField, value) != true)) {
                    this.TransactionIdField = value;
                    this.RaisePropertyChanged("TransactionId");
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotSupportedException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
    [System.SerializableAttribute()]
    public class NotSupportedException : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessageField;
        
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
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                if ((object.ReferenceEquals(this.MessageField, value) != true)) {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReconRequest", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
    [System.SerializableAttribute()]
    public class ReconRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CurrencyCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IssuerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferenceField;
        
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
        public string CurrencyCode {
            get {
                return this.CurrencyCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.CurrencyCodeField, value) != true)) {
                    this.CurrencyCodeField = value;
                    this.RaisePropertyChanged("CurrencyCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Issuer {
            get {
                return this.IssuerField;
            }
            set {
                if ((object.ReferenceEquals(this.IssuerField, value) != true)) {
                    this.IssuerField = value;
                    this.RaisePropertyChanged("Issuer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference {
            get {
                return this.ReferenceField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferenceField, value) != true)) {
                    this.ReferenceField = value;
                    this.RaisePropertyChanged("Reference");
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReconResponse", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
    [System.SerializableAttribute()]
    public class ReconResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AmountCreditsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AmountDebitsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AmountNetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumberCreditsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumberDebitsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SessionNumberField;
        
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
        public string AmountCredits {
            get {
                return this.AmountCreditsField;
            }
            set {
                if ((object.ReferenceEquals(this.AmountCreditsField, value) != true)) {
                    this.AmountCreditsField = value;
                    this.RaisePropertyChanged("AmountCredits");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AmountDebits {
            get {
                return this.AmountDebitsField;
            }
            set {
                if ((object.ReferenceEquals(this.AmountDebitsField, value) != true)) {
                    this.AmountDebitsField = value;
                    this.RaisePropertyChanged("AmountDebits");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AmountNet {
            get {
                return this.AmountNetField;
            }
            set {
                if ((object.ReferenceEquals(this.AmountNetField, value) != true)) {
                    this.AmountNetField = value;
                    this.RaisePropertyChanged("AmountNet");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberCredits {
            get {
                return this.NumberCreditsField;
            }
            set {
                if ((this.NumberCreditsField.Equals(value) != true)) {
                    this.NumberCreditsField = value;
                    this.RaisePropertyChanged("NumberCredits");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberDebits {
            get {
                return this.NumberDebitsField;
            }
            set {
                if ((this.NumberDebitsField.Equals(value) != true)) {
                    this.NumberDebitsField = value;
                    this.RaisePropertyChanged("NumberDebits");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionNumber {
            get {
                return this.SessionNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.SessionNumberField, value) != true)) {
                    this.SessionNumberField = value;
                    this.RaisePropertyChanged("SessionNumber");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://BBS.EPayment", ConfigurationName="Netaxept.NetaxeptBackendService.INetaxept")]
    public interface INetaxept {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Register", ReplyAction="http://BBS.EPayment/INetaxept/RegisterResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.BBSException), Action="http://BBS.EPayment/INetaxept/RegisterBBSExceptionFault", Name="BBSException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.AuthenticationException), Action="http://BBS.EPayment/INetaxept/RegisterAuthenticationExceptionFault", Name="AuthenticationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.MerchantTranslationException), Action="http://BBS.EPayment/INetaxept/RegisterMerchantTranslationExceptionFault", Name="MerchantTranslationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.UniqueTransactionIdException), Action="http://BBS.EPayment/INetaxept/RegisterUniqueTransactionIdExceptionFault", Name="UniqueTransactionIdException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.GenericError), Action="http://BBS.EPayment/INetaxept/RegisterGenericErrorFault", Name="GenericError", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ValidationException), Action="http://BBS.EPayment/INetaxept/RegisterValidationExceptionFault", Name="ValidationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.SecurityException), Action="http://BBS.EPayment/INetaxept/RegisterSecurityExceptionFault", Name="SecurityException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.RegisterResponse Register(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.RegisterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Register", ReplyAction="http://BBS.EPayment/INetaxept/RegisterResponse")]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.RegisterResponse> RegisterAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.RegisterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Query", ReplyAction="http://BBS.EPayment/INetaxept/QueryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.QueryException), Action="http://BBS.EPayment/INetaxept/QueryQueryExceptionFault", Name="QueryException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.AuthenticationException), Action="http://BBS.EPayment/INetaxept/QueryAuthenticationExceptionFault", Name="AuthenticationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.QueryResponse Query(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.QueryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Query", ReplyAction="http://BBS.EPayment/INetaxept/QueryResponse")]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.QueryResponse> QueryAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.QueryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Process", ReplyAction="http://BBS.EPayment/INetaxept/ProcessResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.BBSException), Action="http://BBS.EPayment/INetaxept/ProcessBBSExceptionFault", Name="BBSException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.MerchantTranslationException), Action="http://BBS.EPayment/INetaxept/ProcessMerchantTranslationExceptionFault", Name="MerchantTranslationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.AuthenticationException), Action="http://BBS.EPayment/INetaxept/ProcessAuthenticationExceptionFault", Name="AuthenticationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.GenericError), Action="http://BBS.EPayment/INetaxept/ProcessGenericErrorFault", Name="GenericError", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.NotSupportedException), Action="http://BBS.EPayment/INetaxept/ProcessNotSupportedExceptionFault", Name="NotSupportedException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ValidationException), Action="http://BBS.EPayment/INetaxept/ProcessValidationExceptionFault", Name="ValidationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessResponse Process(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Process", ReplyAction="http://BBS.EPayment/INetaxept/ProcessResponse")]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessResponse> ProcessAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Batch", ReplyAction="http://BBS.EPayment/INetaxept/BatchResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.MerchantTranslationException), Action="http://BBS.EPayment/INetaxept/BatchMerchantTranslationExceptionFault", Name="MerchantTranslationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.AuthenticationException), Action="http://BBS.EPayment/INetaxept/BatchAuthenticationExceptionFault", Name="AuthenticationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.GenericError), Action="http://BBS.EPayment/INetaxept/BatchGenericErrorFault", Name="GenericError", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessResponse[] Batch(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessRequest[] requests);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Batch", ReplyAction="http://BBS.EPayment/INetaxept/BatchResponse")]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessResponse[]> BatchAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessRequest[] requests);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Recon", ReplyAction="http://BBS.EPayment/INetaxept/ReconResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.AuthenticationException), Action="http://BBS.EPayment/INetaxept/ReconAuthenticationExceptionFault", Name="AuthenticationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.MerchantTranslationException), Action="http://BBS.EPayment/INetaxept/ReconMerchantTranslationExceptionFault", Name="MerchantTranslationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.GenericError), Action="http://BBS.EPayment/INetaxept/ReconGenericErrorFault", Name="GenericError", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ValidationException), Action="http://BBS.EPayment/INetaxept/ReconValidationExceptionFault", Name="ValidationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.SecurityException), Action="http://BBS.EPayment/INetaxept/ReconSecurityExceptionFault", Name="SecurityException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
        ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ReconResponse Recon(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ReconRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Recon", ReplyAction="http://BBS.EPayment/INetaxept/ReconResponse")]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ReconResponse> ReconAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ReconRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/CheckAvailability", ReplyAction="http://BBS.EPayment/INetaxept/CheckAvailabilityResponse")]
        string CheckAvailability();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/CheckAvailability", ReplyAction="http://BBS.EPayment/INetaxept/CheckAvailabilityResponse")]
        System.Threading.Tasks.Task<string> CheckAvailabilityAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class NetaxeptClient : System.ServiceModel.ClientBase<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.INetaxept>, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.INetaxept {
        
        public NetaxeptClient() {
        }
        
        public NetaxeptClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public NetaxeptClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NetaxeptClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NetaxeptClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.RegisterResponse Register(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.RegisterRequest request) {
            return base.Channel.Register(merchantId, token, request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.RegisterResponse> RegisterAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.RegisterRequest request) {
            return base.Channel.RegisterAsync(merchantId, token, request);
        }
        
        public ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.QueryResponse Query(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.QueryRequest request) {
            return base.Channel.Query(merchantId, token, request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.QueryResponse> QueryAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.QueryRequest request) {
            return base.Channel.QueryAsync(merchantId, token, request);
        }
        
        public ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessResponse Process(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessRequest request) {
            return base.Channel.Process(merchantId, token, request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessResponse> ProcessAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessRequest request) {
            return base.Channel.ProcessAsync(merchantId, token, request);
        }
        
        public ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessResponse[] Batch(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessRequest[] requests) {
            return base.Channel.Batch(merchantId, token, requests);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessResponse[]> BatchAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ProcessRequest[] requests) {
            return base.Channel.BatchAsync(merchantId, token, requests);
        }
        
        public ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ReconResponse Recon(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ReconRequest request) {
            return base.Channel.Recon(merchantId, token, request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ReconResponse> ReconAsync(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.Netaxept.NetaxeptBackendService.ReconRequest request) {
            return base.Channel.ReconAsync(merchantId, token, request);
        }
        
        public string CheckAvailability() {
            return base.Channel.CheckAvailability();
        }
        
        public System.Threading.Tasks.Task<string> CheckAvailabilityAsync() {
            return base.Channel.CheckAvailabilityAsync();
        }
    }
}
