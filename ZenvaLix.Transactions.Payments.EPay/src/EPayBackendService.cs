namespace ZenvaLix.Transactions.Payments.EPay.EPayBackendService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", ConfigurationName="EPay.EPayBackendService.PaymentSoap")]
    public interface PaymentSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/getPbsError", ReplyAction="*")]
        getPbsErrorResponse getPbsError(getPbsErrorRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/getPbsError", ReplyAction="*")]
        System.Threading.Tasks.Task<getPbsErrorResponse> getPbsErrorAsync(getPbsErrorRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/getEpayError", ReplyAction="*")]
        getEpayErrorResponse getEpayError(getEpayErrorRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/getEpayError", ReplyAction="*")]
        System.Threading.Tasks.Task<getEpayErrorResponse> getEpayErrorAsync(getEpayErrorRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/capture", ReplyAction="*")]
        captureResponse capture(captureRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/capture", ReplyAction="*")]
        System.Threading.Tasks.Task<captureResponse> captureAsync(captureRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/move_as_captured", ReplyAction="*")]
        move_as_capturedResponse move_as_captured(move_as_capturedRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/move_as_captured", ReplyAction="*")]
        System.Threading.Tasks.Task<move_as_capturedResponse> move_as_capturedAsync(move_as_capturedRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/delete", ReplyAction="*")]
        deleteResponse delete(deleteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/delete", ReplyAction="*")]
        System.Threading.Tasks.Task<deleteResponse> deleteAsync(deleteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/credit", ReplyAction="*")]
        creditResponse credit(creditRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/credit", ReplyAction="*")]
        System.Threading.Tasks.Task<creditResponse> creditAsync(creditRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/getcardtype", ReplyAction="*")]
        getcardtypeResponse getcardtype(getcardtypeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/getcardtype", ReplyAction="*")]
        System.Threading.Tasks.Task<getcardtypeResponse> getcardtypeAsync(getcardtypeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/gettransaction", ReplyAction="*")]
        gettransactionResponse gettransaction(gettransactionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/gettransaction", ReplyAction="*")]
        System.Threading.Tasks.Task<gettransactionResponse> gettransactionAsync(gettransactionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/gettransactionlist", ReplyAction="*")]
        gettransactionlistResponse gettransactionlist(gettransactionlistRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/gettransactionlist", ReplyAction="*")]
        System.Threading.Tasks.Task<gettransactionlistResponse> gettransactionlistAsync(gettransactionlistRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/getcardinfo", ReplyAction="*")]
        getcardinfoResponse getcardinfo(getcardinfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/getcardinfo", ReplyAction="*")]
        System.Threading.Tasks.Task<getcardinfoResponse> getcardinfoAsync(getcardinfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/renew", ReplyAction="*")]
        renewResponse renew(renewRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="https://ssl.ditonlinebetalingssystem.dk/remote/payment/renew", ReplyAction="*")]
        System.Threading.Tasks.Task<renewResponse> renewAsync(renewRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TransactionStatus", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public enum TransactionStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PAYMENT_UNDEFINED = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PAYMENT_NEW = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PAYMENT_CAPTURED = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PAYMENT_DELETED = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PAYMENT_INSTANT_CAPTURE_FAILED = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PAYMENT_SUBSCRIPTION_INI = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PAYMENT_RENEW = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PAYMENT_EUROLINE_WAIT_CAPTURE = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PAYMENT_EUROLINE_WAIT_CREDIT = 8,
    }
}
