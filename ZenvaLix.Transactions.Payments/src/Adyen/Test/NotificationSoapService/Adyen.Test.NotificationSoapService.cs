namespace ZenvaLix.Transactions.Payments.Adyen.Test.NotificationSoapService {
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
        InvalidCardNumber = 3,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnableToDetermineVariant = 4,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CVCisNotTheRightLength = 5,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidLoyaltyAmountSpecified = 6,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidPaRes3dSecure = 7,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SessionAlreadyUsed = 8,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecurringNotEnabled = 9,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidBankAccountNumber = 10,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidVariant = 11,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidBankDetailsMissing = 12,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidBankCountry = 13,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BankCountryNotSupported = 14,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OpenInvoiceLinesMissing = 15,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OpenInvoiceLineInvalid = 16,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OpenInvoiceLinesInvalidTotalAmount = 17,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidDateOfBirth = 18,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidBillingAddress = 19,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidDeliveryAddress = 20,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidShopperName = 21,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingShopperEmail = 22,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingShopperReference = 23,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingPhoneNumber = 24,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MobilePhoneNumberOnly = 25,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidPhoneNumber = 26,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecurringInvalidContract = 27,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BankAccountOrBankLocationIdNotValid = 28,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccountHolderMissing = 29,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CardHolderNameMissing = 30,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidExpiry = 31,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingMerchantReference = 32,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BillingAddressCityProblem = 33,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BillingAddressStreetProblem = 34,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BillingAddressHouseNumberOrNameProblem = 35,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BillingAddressCountryProblem = 36,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BillingAddressStateOrProvinceProblem = 37,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OpenInvoiceFailedToRetrieveDetails = 38,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAmount = 39,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnsupportedCurrency = 40,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecurringRequiredFields = 41,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidCardExpiryOnInPast = 42,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidCardExpiry = 43,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BankNameOrBankLocationIsNotValid = 44,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidIdealMerchantReturnUrl = 45,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidCardStartDateInFuture = 46,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidIssuerCountryCode = 47,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidSocialSecurityNumber = 48,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeliveryAddressCityProblem = 49,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeliveryAddressStreetProblem = 50,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeliveryAddressHouseNumberOrNameProblem = 51,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeliveryAddressCountryProblem = 52,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeliveryAddressStateOrProvinceProblem = 53,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidInstallments = 54,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidCVC = 55,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingAdditionalData = 56,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingAcquirer = 57,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingAuthorisationMid = 58,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingFields = 59,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingRequiredField = 60,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidNumberOfRequests = 61,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PayoutStoreDetailNotAllowed = 62,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidIBAN = 63,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InconsistentIban = 64,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidBIC = 65,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAutoCaptureDelay = 66,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GenerationDateMissing = 67,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GenerationDateParseError = 68,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GenerationDateNotInRange = 69,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnableToLoadPrivateKey = 70,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnableToDecryptData = 71,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        JSONParseError = 72,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidShopperReference = 73,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidShopperEmail = 74,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidSelectedBrand = 75,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidRecurringContract = 76,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidRecurringDetailName = 77,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAdditionalData = 78,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingAdditionalDataField = 79,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAdditionalDataField = 80,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidPspEchoData = 81,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidShopperStatement = 82,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidShopperIP = 83,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_MissingInvoiceProject = 84,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_MissingInvoiceBatch = 85,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_MissingCreditorAccount = 86,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_MissingProjectCode = 87,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_CreditorAccountNotFound = 88,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_ProjectNotFound = 89,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_InvoiceProjectCouldNotBeCreated = 90,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_InvoiceBatchAlreadyExists = 91,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_InvoiceBatchCouldNotBeCreated = 92,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invoice_InvoiceBatchPeriodExceeded = 93,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceMissingInvoice = 94,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceMissingCreditorAccountCode = 95,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceMissingInvoiceProjectAccountCode = 96,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingDebtorCode = 97,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingFirstName = 98,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingLastName = 99,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingStreetAddress = 100,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceMissingDebtorPostalCode = 101,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingCity = 102,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingCountryCode = 103,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingAddressCountryCode = 104,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingEmailAddress = 105,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceMissingDebtorPhoneNumber = 106,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceMissingInvoicePayment = 107,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceMissingReference = 108,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceInvalidCreditorAccount = 109,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceInvalidInvoiceProject = 110,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceInvalidDebtor = 111,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceInvalidPaymentAmount = 112,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceInvalidPaymentCurrency = 113,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceInvalidDebtorType = 114,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceDoesNotExists = 115,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceDoesNotExistsForDebtor = 116,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoicePaymentAmountTooHigh = 117,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceAlreadyPaid = 118,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingDebtor = 119,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorMissingAccountCode = 120,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorAlreadyExists = 121,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorNotFound = 122,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreditInvoiceWithNewDebtorNotAllowed = 123,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorAndInvoiceDebtorCodeMismatch = 124,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DebtorAndInvoiceProjectCodeMismatch = 125,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExplicitInvoiceAlreadyExists = 126,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceMandatoryField = 127,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoInvoicesFoundForPaymentReference = 128,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceErrorStoreDebtor = 129,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceErrorStoreInvoice = 130,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceErrorCheckInvoiceReference = 131,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceErrorSearchInvoices = 132,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceErrorNoInvoiceConfiguration = 133,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceErrorInvalidInvoiceConfiguration = 134,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RechargeContractNotFound = 135,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RechargeTooManyPaymentDetails = 136,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RechargeInvalidContract = 137,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RechargeDetailNotFound = 138,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RechargeFailedToDisable = 139,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RechargeDetailNotAvailableForContract = 140,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RechargeNoApplicableContractTypeLeft = 141,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidMerchantAccount = 142,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequestMissing = 143,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InternalError = 144,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnableToProcess = 145,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PaymentDetailsAreNotSupported = 146,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OriginalPspReferenceInvalidForThisEnvironment = 147,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAcquirerAccount = 148,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationAuthorisationMid = 149,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationAcquirerPassword = 150,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationApiKey = 151,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationRedirectUrl = 152,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationAcquirerAccountData = 153,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationCurrencyCode = 154,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationAuthorisationTerminalId = 155,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationSerialNumber = 156,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationPassword = 157,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationProjectId = 158,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationMerchantCategoryCode = 159,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidConfigurationMerchantName = 160,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://notification.services.adyen.com", ConfigurationName="Adyen.Test.NotificationSoapService.NotificationPortType")]
    public interface NotificationPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(ZenvaLix.Transactions.Payments.Adyen.Test.NotificationSoapService.ServiceException), Action="", Name="ServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="notificationResponse")]
        string sendNotification(ZenvaLix.Transactions.Payments.Adyen.Test.NotificationSoapService.NotificationRequest notification);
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
