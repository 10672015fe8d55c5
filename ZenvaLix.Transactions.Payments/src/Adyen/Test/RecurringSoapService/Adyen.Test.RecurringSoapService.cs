namespace ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Error", Namespace="http://common.services.adyen.com")]
    public enum Error {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotAllowed = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoAmountSpecified = 2,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnableToDetermineVariant = 3,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidMerchantAccount = 4,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequestMissing = 5,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InternalError = 6,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnableToProcess = 7,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PaymentDetailsAreNotSupported = 8,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://recurring.services.adyen.com", ConfigurationName="Adyen.Test.RecurringSoapService.RecurringPortType")]
    public interface RecurringPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="recurringResult")]
        ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.RecurringResult deactivateRecurring(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.RecurringRequest recurringRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="result")]
        ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.DisableResult disable(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.DisableRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="recurringResult")]
        ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.RecurringResult initialiseRecurring(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.RecurringRequest recurringRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="result")]
        ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.RecurringDetailsResult listRecurringDetails(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.RecurringDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="result")]
        ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.StoreTokenResult storeToken(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.StoreTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="recurringResult")]
        ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.RecurringResult submitRecurring(ZenvaLix.Transactions.Payments.Adyen.Test.RecurringSoapService.RecurringRequest recurringRequest);
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Type", Namespace="http://common.services.adyen.com")]
    public enum Type {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        @internal = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        validation = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        security = 2,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        configuration = 3,
    }
}
