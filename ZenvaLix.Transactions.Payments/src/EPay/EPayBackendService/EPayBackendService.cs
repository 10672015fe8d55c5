namespace ZenvaLix.Transactions.Payments.EPay.EPayBackendService
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "AcquirerType", Namespace = "https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
	public enum AcquirerType
	{
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		UNKNOWN = 0,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PBS = 1,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EUROLINE = 2,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DANSKE_BANK = 3,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		NORDEA = 4,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EWIRE = 5,
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "CardType", Namespace = "https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
	public enum CardType
	{
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ALL = 0,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DANKORT = 1,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VISA_DANKORT = 2,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VISA_ELECTRON_FOREIGN = 3,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MASTERCARD = 4,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MASTERCARD_FOREIGN = 5,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VISA_ELECTRON = 6,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		JCB = 7,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DINERS = 8,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MAESTRO = 9,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AMERICAN_EXPRESS = 10,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		UNKNOWN = 11,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EDK = 12,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DINERS_FOREIGN = 13,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AMERICAN_EXPRESS_FOREIGN = 14,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MAESTRO_FOREIGN = 15,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FORBRUGSFORENINGEN = 16,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EWIRE = 17,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VISA = 18,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		IKANO = 19,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OTHERS = 20,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		NORDEA_SOLO = 21,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DANSKE_BANK = 22,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		BG_BANK = 23,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		LIC_MASTERCARD = 24,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		LIC_MASTERCARD_FOREIGN = 25,
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "PayMode", Namespace = "https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
	public enum PayMode
	{
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MODE_PRODUCTION = 0,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MODE_TEST = 1,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MODE_EPAY = 2,
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace = "https://ssl.ditonlinebetalingssystem.dk/remote/payment", ConfigurationName = "EPay.EPayBackendService.PaymentSoap")]
	public interface PaymentSoap
	{

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message getPbsErrorRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/getPbsError", ReplyAction = "*")]
		getPbsErrorResponse getPbsError(getPbsErrorRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message getEpayErrorRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/getEpayError", ReplyAction = "*")]
		getEpayErrorResponse getEpayError(getEpayErrorRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message captureRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/capture", ReplyAction = "*")]
		captureResponse capture(captureRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message move_as_capturedRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/move_as_captured", ReplyAction = "*")]
		move_as_capturedResponse move_as_captured(move_as_capturedRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message deleteRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/delete", ReplyAction = "*")]
		deleteResponse delete(deleteRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message creditRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/credit", ReplyAction = "*")]
		creditResponse credit(creditRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message getcardtypeRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/getcardtype", ReplyAction = "*")]
		getcardtypeResponse getcardtype(getcardtypeRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message gettransactionRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/gettransaction", ReplyAction = "*")]
		gettransactionResponse gettransaction(gettransactionRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message gettransactionlistRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/gettransactionlist", ReplyAction = "*")]
		gettransactionlistResponse gettransactionlist(gettransactionlistRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message getcardinfoRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/getcardinfo", ReplyAction = "*")]
		getcardinfoResponse getcardinfo(getcardinfoRequest request);

		// CODEGEN: Generating message contract since the wrapper namespace (https://ssl.ditonlinebetalingssystem.dk/remote/payment) of message renewRequest does not match the default value (http://tempuri.org/)
		[System.ServiceModel.OperationContractAttribute(Action = "https://ssl.ditonlinebetalingssystem.dk/remote/payment/renew", ReplyAction = "*")]
		renewResponse renew(renewRequest request);
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "TransactionStatus", Namespace = "https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
	public enum TransactionStatus
	{
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PAYMENT_UNDEFINED = 0,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PAYMENT_NEW = 1,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PAYMENT_CAPTURED = 2,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PAYMENT_DELETED = 3,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PAYMENT_INSTANT_CAPTURE_FAILED = 4,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PAYMENT_SUBSCRIPTION_INI = 5,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PAYMENT_RENEW = 6,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PAYMENT_EUROLINE_WAIT_CAPTURE = 7,

		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PAYMENT_EUROLINE_WAIT_CREDIT = 8,
	}
}
