namespace ZenvaLix.Transactions.Payments.Adyen.Test.NotificationSoapService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceException", Namespace="http://common.services.adyen.com")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NotificationRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NotificationRequestItem[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NotificationRequestItem))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ArrayOfString))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(anyType2anyTypeMap))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Amount))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Error))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Type))]
    public class ServiceException : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Nullable<Error> errorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string faultActorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string faultCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object faultDetailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string faultStringField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Nullable<Type> typeField;
        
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
        public Nullable<Error> error {
            get {
                return this.errorField;
            }
            set {
                if ((this.errorField.Equals(value) != true)) {
                    this.errorField = value;
                    this.RaisePropertyChanged("error");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string faultActor {
            get {
                return this.faultActorField;
            }
            set {
                if ((object.ReferenceEquals(this.faultActorField, value) != true)) {
                    this.faultActorField = value;
                    this.RaisePropertyChanged("faultActor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string faultCode {
            get {
                return this.faultCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.faultCodeField, value) != true)) {
                    this.faultCodeField = value;
                    this.RaisePropertyChanged("faultCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object faultDetail {
            get {
                return this.faultDetailField;
            }
            set {
                if ((object.ReferenceEquals(this.faultDetailField, value) != true)) {
                    this.faultDetailField = value;
                    this.RaisePropertyChanged("faultDetail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string faultString {
            get {
                return this.faultStringField;
            }
            set {
                if ((object.ReferenceEquals(this.faultStringField, value) != true)) {
                    this.faultStringField = value;
                    this.RaisePropertyChanged("faultString");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<Type> type {
            get {
                return this.typeField;
            }
            set {
                if ((this.typeField.Equals(value) != true)) {
                    this.typeField = value;
                    this.RaisePropertyChanged("type");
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
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class NotificationPortTypeClient : System.ServiceModel.ClientBase<NotificationPortType>, NotificationPortType {
        
        public NotificationPortTypeClient() {
        }
        
        public NotificationPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public NotificationPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NotificationPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NotificationPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string sendNotification(NotificationRequest notification) {
            return base.Channel.sendNotification(notification);
        }
    }
}
