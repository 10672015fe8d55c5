namespace ZenvaLix.Transactions.Payments.PayEx.PayExBackendService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://external.payex.com/PxOrder/", ConfigurationName="PayEx.PayExBackendService.PxOrderSoap")]
    public interface PxOrderSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Initialize7", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Initialize7(long accountNumber, string purchaseOperation, int price, string priceArgList, string currency, int vat, string orderID, string productNumber, string description, string clientIPAddress, string clientIdentifier, string additionalValues, string externalID, string returnUrl, string view, string agreementRef, string cancelUrl, string clientLanguage, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Initialize2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Initialize21 Initialize(Initialize2 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Initialize3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Initialize3(long accountNumber, string purchaseOperation, string orderType, int period, int price, string priceArgList, int vat, string orderID, string productNumber, string description, string clientIPAddress, string externalID, string returnUrl, string view, int viewType, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Initialize4", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Initialize4(long accountNumber, string purchaseOperation, int price, string priceArgList, string currency, int vat, string orderID, string productNumber, string description, string clientIPAddress, string externalID, string returnUrl, string view, int viewType, string agreementRef, string cancelUrl, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Initialize5", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Initialize5(long accountNumber, string purchaseOperation, int price, string priceArgList, string currency, int vat, string orderID, string productNumber, string description, string clientIPAddress, string clientIdentifier, string externalID, string returnUrl, string view, int viewType, string agreementRef, string cancelUrl, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Initialize6", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Initialize6(long accountNumber, string purchaseOperation, int price, string priceArgList, string currency, int vat, string orderID, string productNumber, string description, string clientIPAddress, string clientIdentifier, string externalID, string returnUrl, string view, int viewType, string agreementRef, string cancelUrl, string clientLanguage, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Initialize", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        InitializeResponse Initialize1(InitializeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/InitializeBasic", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string InitializeBasic(long accountNumber, string purchaseOperation, string orderID, string productNumber, string priceArgList, string description, string returnURL, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Complete", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Complete(long accountNumber, string orderRef, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Check2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Check2(long accountNumber, int transactionNumber, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Check", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Check(long accountNumber, string transactionRef, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SalePX", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SalePX(long accountNumber, string orderRef, int userType, string userRef, string password, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AuthorizePX", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AuthorizePX(long accountNumber, string orderRef, int userType, string userRef, string password, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/PurchasePX", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string PurchasePX(long accountNumber, string orderRef, int userType, string userRef, string password, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/PurchaseCA", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string PurchaseCA(long accountNumber, string orderRef, long clientAccountNumber, string password, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/PurchaseOTT", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string PurchaseOTT(long accountNumber, string orderRef, int identifierType, string identifierRef, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SaleCPA", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaleCPA(long accountNumber, string orderRef, int userType, string userRef, string password, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SaleCA", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaleCA(long accountNumber, string orderRef, long clientAccountNumber, string password, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AuthorizeCA", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AuthorizeCA(long accountNumber, string orderRef, long clientAccountNumber, string password, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/ReserveIVR", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string ReserveIVR(long accountNumber, string orderRef, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SaleIVR", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaleIVR(long accountNumber, string orderRef, int userType, string userRef, string ivrCode, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Cancel2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Cancel2(long accountNumber, int transactionNumber, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Cancel", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Cancel(long accountNumber, string transactionRef, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Credit2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Credit2(long accountNumber, int transactionNumber, int amount, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Credit3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Credit3(long accountNumber, int transactionNumber, int amount, string orderId, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Credit", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Credit(long accountNumber, string transactionRef, int amount, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/CreditOrderLine2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CreditOrderLine2(long accountNumber, int transactionNumber, string itemNumber, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/CreditOrderLine3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CreditOrderLine3(long accountNumber, int transactionNumber, string itemNumber, string orderId, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/CreditOrderLine", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CreditOrderLine(long accountNumber, string transactionRef, string itemNumber, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Capture", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Capture(long accountNumber, string transactionRef, int amount, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Capture2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Capture2(long accountNumber, int transactionNumber, int amount, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/Capture3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Capture3(long accountNumber, int transactionNumber, int amount, string orderId, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SaleEVC", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaleEVC(long accountNumber, string orderRef, int userType, string userRef, string valueCode, string clientIPAddress, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AuthorizeEVC", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AuthorizeEVC(long accountNumber, string orderRef, int userType, string userRef, string valueCode, string clientIPAddress, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AddSingleOrderLine", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AddSingleOrderLine(long accountNumber, string orderRef, string itemNumber, string itemDescription1, string itemDescription2, string itemDescription3, string itemDescription4, string itemDescription5, int quantity, int amount, int vatPrice, int vatPercent, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AddMultipleOrderLines", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddMultipleOrderLinesResponse AddMultipleOrderLines(AddMultipleOrderLinesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/PrepareSaleDD", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string PrepareSaleDD(long accountNumber, string orderRef, int userType, string userRef, string bankName, string clientIPAddress, string clientIdentifier, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/PrepareSaleDD2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string PrepareSaleDD2(long accountNumber, string orderRef, int userType, string userRef, string bankName, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/PrepareAuthorizeDD", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string PrepareAuthorizeDD(long accountNumber, string orderRef, int userType, string userRef, string bankName, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SaleInvoice", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaleInvoice(long accountNumber, string orderRef, int userType, string userRef, string invoiceText, int mediaDistribution, string customerId, string customerName, string customerPostNumber, string customerCity, string customerCountry, string customerSosialSecurityNumber, string customerPhoneNumber, string customerEmailAddress, string customerCOAddress, string customerStreetAddress, string productCode, string dueDateExceeded, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SaleInvoice2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaleInvoice2(long accountNumber, string orderRef, int userType, string userRef, string invoiceText, int mediaDistribution, string customerId, string customerName, string customerPostNumber, string customerCity, string customerCountry, string customerSosialSecurityNumber, string customerPhoneNumber, string customerEmailAddress, string customerCOAddress, string customerStreetAddress, string productCode, string dueDateExceeded, string creditcheckRef, string invoiceLayout, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SaleInvoiceLedger", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaleInvoiceLedger(long accountNumber, string orderRef, int userType, string userRef, string invoiceText, int mediaDistribution, string customerId, string customerName, string customerPostNumber, string customerCity, string customerCountry, string customerSosialSecurityNumber, string customerPhoneNumber, string customerEmailAddress, string customerCOAddress, string customerStreetAddress, string productCode, string dueDate, string creditcheckRef, int invoiceNumber, string invoiceDate, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AddLoan", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AddLoan(long accountNumber, string orderRef, string socialSecurityNumber, string email, string firstName, string lastName, string address, string postalCode, string city, string country, string phone1, string phone2, string gsm, string additionalProducs, string shippingDescription, string additionalInfo, int calculateType, string calculateRef, int nominalInterest, int pkiMethod, int model, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/CalculateLoan", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CalculateLoan(long accountNumber, int numberOfMonths, int monthlyPayment, int amount, int loanType, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SaleLoan", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaleLoan(long accountNumber, string orderRef, int userType, string userRef, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AuthorizeLoan", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AuthorizeLoan(long accountNumber, string orderRef, int userType, string userRef, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AddOrderAddress", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AddOrderAddress(long accountNumber, string orderRef, string billingFirstName, string billingLastName, string billingAddress1, string billingAddress2, string billingAddress3, string billingPostNumber, string billingCity, string billingState, string billingCountry, string billingEmail, string billingPhone, string billingGsm, string deliveryFirstName, string deliveryLastName, string deliveryAddress1, string deliveryAddress2, string deliveryAddress3, string deliveryPostNumber, string deliveryCity, string deliveryState, string deliveryCountry, string deliveryEmail, string deliveryPhone, string deliveryGsm, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AuthorizeGC", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AuthorizeGC(long accountNumber, string orderRef, int userType, string userRef, string pan, string expireMonth, string expireYear, string cvc, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/SaleGC", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SaleGC(long accountNumber, string orderRef, int userType, string userRef, string pan, string expireMonth, string expireYear, string cvc, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/GetTransactionDetails2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetTransactionDetails2(long accountNumber, int transactionNumber, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/GetTransactionDetails", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetTransactionDetails(long accountNumber, string transactionRef, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/TransactionCheck2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string TransactionCheck2(long accountNumber, int transactionNumber, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AuthorizeInvoice", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AuthorizeInvoice(long accountNumber, string orderRef, int userType, string userRef, string invoiceText, int mediaDistribution, string customerId, string customerName, string customerPostNumber, string customerCity, string customerCountry, string customerSosialSecurityNumber, string customerPhoneNumber, string customerEmailAddress, string customerCOAddress, string customerStreetAddress, string productCode, string dueDateExceeded, string creditcheckRef, string invoiceLayout, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/AuthorizeInvoiceLedger", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AuthorizeInvoiceLedger(long accountNumber, string orderRef, int userType, string userRef, string invoiceText, int mediaDistribution, string customerId, string customerName, string customerPostNumber, string customerCity, string customerCountry, string customerSosialSecurityNumber, string customerPhoneNumber, string customerEmailAddress, string customerCOAddress, string customerStreetAddress, string productCode, string dueDate, string creditcheckRef, int invoiceNumber, string invoiceDate, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/PurchaseInvoicePrivate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string PurchaseInvoicePrivate(long accountNumber, string orderRef, string customerRef, string customerName, string streetAddress, string coAddress, string postalCode, string city, string country, string socialSecurityNumber, string phoneNumber, string email, string productCode, string creditcheckRef, int mediaDistribution, string invoiceText, string invoiceDate, short invoiceDueDays, int invoiceNumber, string invoiceLayout, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://external.payex.com/PxOrder/PurchaseInvoiceCorporate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string PurchaseInvoiceCorporate(long accountNumber, string orderRef, string companyRef, string companyName, string streetAddress, string coAddress, string postalCode, string city, string country, string organizationNumber, string phoneNumber, string email, string productCode, string creditcheckRef, int mediaDistribution, string invoiceText, string invoiceDate, short invoiceDueDays, int invoiceNumber, string invoiceLayout, string hash);
    }
}
