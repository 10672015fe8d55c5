namespace ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService {
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://BBS.EPayment", ConfigurationName="Netaxept.NetaxeptBackendService.INetaxept")]
	public interface INetaxept {
		
		[System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Register", ReplyAction="http://BBS.EPayment/INetaxept/RegisterResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.GenericError), Action="http://BBS.EPayment/INetaxept/RegisterGenericErrorFault", Name="GenericError", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.SecurityException), Action="http://BBS.EPayment/INetaxept/RegisterSecurityExceptionFault", Name="SecurityException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.BBSException), Action="http://BBS.EPayment/INetaxept/RegisterBBSExceptionFault", Name="BBSException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.AuthenticationException), Action="http://BBS.EPayment/INetaxept/RegisterAuthenticationExceptionFault", Name="AuthenticationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.MerchantTranslationException), Action="http://BBS.EPayment/INetaxept/RegisterMerchantTranslationExceptionFault", Name="MerchantTranslationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.UniqueTransactionIdException), Action="http://BBS.EPayment/INetaxept/RegisterUniqueTransactionIdExceptionFault", Name="UniqueTransactionIdException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.ValidationException), Action="http://BBS.EPayment/INetaxept/RegisterValidationExceptionFault", Name="ValidationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.RegisterResponse Register(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.RegisterRequest request);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Query", ReplyAction="http://BBS.EPayment/INetaxept/QueryResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.QueryException), Action="http://BBS.EPayment/INetaxept/QueryQueryExceptionFault", Name="QueryException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.AuthenticationException), Action="http://BBS.EPayment/INetaxept/QueryAuthenticationExceptionFault", Name="AuthenticationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.QueryResponse Query(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.QueryRequest request);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Process", ReplyAction="http://BBS.EPayment/INetaxept/ProcessResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.BBSException), Action="http://BBS.EPayment/INetaxept/ProcessBBSExceptionFault", Name="BBSException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.ValidationException), Action="http://BBS.EPayment/INetaxept/ProcessValidationExceptionFault", Name="ValidationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.AuthenticationException), Action="http://BBS.EPayment/INetaxept/ProcessAuthenticationExceptionFault", Name="AuthenticationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.NotSupportedException), Action="http://BBS.EPayment/INetaxept/ProcessNotSupportedExceptionFault", Name="NotSupportedException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.MerchantTranslationException), Action="http://BBS.EPayment/INetaxept/ProcessMerchantTranslationExceptionFault", Name="MerchantTranslationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.GenericError), Action="http://BBS.EPayment/INetaxept/ProcessGenericErrorFault", Name="GenericError", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.ProcessResponse Process(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.ProcessRequest request);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://BBS.EPayment/INetaxept/Batch", ReplyAction="http://BBS.EPayment/INetaxept/BatchResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.MerchantTranslationException), Action="http://BBS.EPayment/INetaxept/BatchMerchantTranslationExceptionFault", Name="MerchantTranslationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.AuthenticationException), Action="http://BBS.EPayment/INetaxept/BatchAuthenticationExceptionFault", Name="AuthenticationException", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		[System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.GenericError), Action="http://BBS.EPayment/INetaxept/BatchGenericErrorFault", Name="GenericError", Namespace="http://schemas.datacontract.org/2004/07/BBS.EPayment.ServiceLibrary")]
		ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.ProcessResponse[] Batch(string merchantId, string token, ZenvaLix.Transactions.Payments.Netaxept.NetaxeptBackendService.ProcessRequest[] requests);
	}
}
