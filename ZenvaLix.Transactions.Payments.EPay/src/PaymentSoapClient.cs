namespace ZenvaLix.Transactions.Payments.EPay.EPayBackendService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class PaymentSoapClient : System.ServiceModel.ClientBase<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap>, ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentSoapClient"/> class.
        /// </summary>
        public PaymentSoapClient() {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentSoapClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Configuration name</param>
        public PaymentSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentSoapClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Configuration name</param>
        /// <param name="remoteAddress">Remote address</param>
        public PaymentSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentSoapClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Configuration name</param>
        /// <param name="remoteAddress">Remote address</param>
        public PaymentSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentSoapClient"/> class.
        /// </summary>
        /// <param name="binding">Binding</param>
        /// <param name="remoteAddress">Remote address</param>
        public PaymentSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.getPbsError(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorRequest request) {
            return base.Channel.getPbsError(request);
        }
        
        public bool getPbsError(int merchantnumber, int language, int pbsresponsecode, string pwd, ref string pbsresponsestring, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.language = language;
            inValue.Body.pbsresponsecode = pbsresponsecode;
            inValue.Body.pwd = pwd;
            inValue.Body.pbsresponsestring = pbsresponsestring;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).getPbsError(inValue);
            pbsresponsestring = retVal.Body.pbsresponsestring;
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.getPbsErrorResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.getPbsErrorAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorRequest request) {
            return base.Channel.getPbsErrorAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorResponse> getPbsErrorAsync(int merchantnumber, int language, int pbsresponsecode, string pwd, string pbsresponsestring, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getPbsErrorRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.language = language;
            inValue.Body.pbsresponsecode = pbsresponsecode;
            inValue.Body.pwd = pwd;
            inValue.Body.pbsresponsestring = pbsresponsestring;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).getPbsErrorAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.getEpayError(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorRequest request) {
            return base.Channel.getEpayError(request);
        }
        
        public bool getEpayError(int merchantnumber, int language, int epayresponsecode, string pwd, ref string epayresponsestring, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.language = language;
            inValue.Body.epayresponsecode = epayresponsecode;
            inValue.Body.pwd = pwd;
            inValue.Body.epayresponsestring = epayresponsestring;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).getEpayError(inValue);
            epayresponsestring = retVal.Body.epayresponsestring;
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.getEpayErrorResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.getEpayErrorAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorRequest request) {
            return base.Channel.getEpayErrorAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorResponse> getEpayErrorAsync(int merchantnumber, int language, int epayresponsecode, string pwd, string epayresponsestring, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getEpayErrorRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.language = language;
            inValue.Body.epayresponsecode = epayresponsecode;
            inValue.Body.pwd = pwd;
            inValue.Body.epayresponsestring = epayresponsestring;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).getEpayErrorAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.capture(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureRequest request) {
            return base.Channel.capture(request);
        }
        
        public bool capture(int merchantnumber, long transactionid, int amount, string group, string pwd, ref int pbsResponse, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.amount = amount;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.pbsResponse = pbsResponse;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).capture(inValue);
            pbsResponse = retVal.Body.pbsResponse;
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.captureResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.captureAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureRequest request) {
            return base.Channel.captureAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureResponse> captureAsync(int merchantnumber, long transactionid, int amount, string group, string pwd, int pbsResponse, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.captureRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.amount = amount;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.pbsResponse = pbsResponse;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).captureAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.move_as_captured(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedRequest request) {
            return base.Channel.move_as_captured(request);
        }
        
        public bool move_as_captured(int merchantnumber, long transactionid, string group, string pwd, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).move_as_captured(inValue);
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.move_as_capturedResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.move_as_capturedAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedRequest request) {
            return base.Channel.move_as_capturedAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedResponse> move_as_capturedAsync(int merchantnumber, long transactionid, string group, string pwd, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.move_as_capturedRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).move_as_capturedAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.delete(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteRequest request) {
            return base.Channel.delete(request);
        }
        
        public bool delete(int merchantnumber, long transactionid, string group, string pwd, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).delete(inValue);
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.deleteResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.deleteAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteRequest request) {
            return base.Channel.deleteAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteResponse> deleteAsync(int merchantnumber, long transactionid, string group, string pwd, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.deleteRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).deleteAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.credit(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditRequest request) {
            return base.Channel.credit(request);
        }
        
        public bool credit(int merchantnumber, long transactionid, int amount, string group, string pwd, ref int pbsresponse, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.amount = amount;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.pbsresponse = pbsresponse;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).credit(inValue);
            pbsresponse = retVal.Body.pbsresponse;
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.creditResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.creditAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditRequest request) {
            return base.Channel.creditAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditResponse> creditAsync(int merchantnumber, long transactionid, int amount, string group, string pwd, int pbsresponse, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.creditRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.amount = amount;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.pbsresponse = pbsresponse;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).creditAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.getcardtype(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeRequest request) {
            return base.Channel.getcardtype(request);
        }
        
        public bool getcardtype(int merchantnumber, string cardnumber, ref int cardtypeid, ref string cardname, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.cardnumber = cardnumber;
            inValue.Body.cardtypeid = cardtypeid;
            inValue.Body.cardname = cardname;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).getcardtype(inValue);
            cardtypeid = retVal.Body.cardtypeid;
            cardname = retVal.Body.cardname;
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.getcardtypeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.getcardtypeAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeRequest request) {
            return base.Channel.getcardtypeAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeResponse> getcardtypeAsync(int merchantnumber, string cardnumber, int cardtypeid, string cardname, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardtypeRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.cardnumber = cardnumber;
            inValue.Body.cardtypeid = cardtypeid;
            inValue.Body.cardname = cardname;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).getcardtypeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.gettransaction(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionRequest request) {
            return base.Channel.gettransaction(request);
        }
        
        public bool gettransaction(int merchantnumber, long transactionid, string pwd, ref ZenvaLix.Transactions.Payments.EPay.EPayBackendService.TransactionInformationType transactionInformation, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.pwd = pwd;
            inValue.Body.transactionInformation = transactionInformation;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).gettransaction(inValue);
            transactionInformation = retVal.Body.transactionInformation;
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.gettransactionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.gettransactionAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionRequest request) {
            return base.Channel.gettransactionAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionResponse> gettransactionAsync(int merchantnumber, long transactionid, string pwd, ZenvaLix.Transactions.Payments.EPay.EPayBackendService.TransactionInformationType transactionInformation, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.pwd = pwd;
            inValue.Body.transactionInformation = transactionInformation;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).gettransactionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.gettransactionlist(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistRequest request) {
            return base.Channel.gettransactionlist(request);
        }
        
        public bool gettransactionlist(int merchantnumber, ZenvaLix.Transactions.Payments.EPay.EPayBackendService.TransactionStatus status, System.DateTime searchdatestart, System.DateTime searchdateend, string searchorderid, string searchgroup, string pwd, ref ZenvaLix.Transactions.Payments.EPay.EPayBackendService.TransactionInformationType[] transactionInformationAry, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.status = status;
            inValue.Body.searchdatestart = searchdatestart;
            inValue.Body.searchdateend = searchdateend;
            inValue.Body.searchorderid = searchorderid;
            inValue.Body.searchgroup = searchgroup;
            inValue.Body.pwd = pwd;
            inValue.Body.transactionInformationAry = transactionInformationAry;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).gettransactionlist(inValue);
            transactionInformationAry = retVal.Body.transactionInformationAry;
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.gettransactionlistResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.gettransactionlistAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistRequest request) {
            return base.Channel.gettransactionlistAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistResponse> gettransactionlistAsync(int merchantnumber, ZenvaLix.Transactions.Payments.EPay.EPayBackendService.TransactionStatus status, System.DateTime searchdatestart, System.DateTime searchdateend, string searchorderid, string searchgroup, string pwd, ZenvaLix.Transactions.Payments.EPay.EPayBackendService.TransactionInformationType[] transactionInformationAry, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.gettransactionlistRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.status = status;
            inValue.Body.searchdatestart = searchdatestart;
            inValue.Body.searchdateend = searchdateend;
            inValue.Body.searchorderid = searchorderid;
            inValue.Body.searchgroup = searchgroup;
            inValue.Body.pwd = pwd;
            inValue.Body.transactionInformationAry = transactionInformationAry;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).gettransactionlistAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.getcardinfo(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoRequest request) {
            return base.Channel.getcardinfo(request);
        }
        
        public bool getcardinfo(int merchantnumber, string cardno_prefix, int amount, int currency, ref int acquirer, ref int fee, ref ZenvaLix.Transactions.Payments.EPay.EPayBackendService.CardType cardtype, ref string cardtypetext, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.cardno_prefix = cardno_prefix;
            inValue.Body.amount = amount;
            inValue.Body.currency = currency;
            inValue.Body.acquirer = acquirer;
            inValue.Body.fee = fee;
            inValue.Body.cardtype = cardtype;
            inValue.Body.cardtypetext = cardtypetext;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).getcardinfo(inValue);
            acquirer = retVal.Body.acquirer;
            fee = retVal.Body.fee;
            cardtype = retVal.Body.cardtype;
            cardtypetext = retVal.Body.cardtypetext;
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.getcardinfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.getcardinfoAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoRequest request) {
            return base.Channel.getcardinfoAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoResponse> getcardinfoAsync(int merchantnumber, string cardno_prefix, int amount, int currency, int acquirer, int fee, ZenvaLix.Transactions.Payments.EPay.EPayBackendService.CardType cardtype, string cardtypetext, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.getcardinfoRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.cardno_prefix = cardno_prefix;
            inValue.Body.amount = amount;
            inValue.Body.currency = currency;
            inValue.Body.acquirer = acquirer;
            inValue.Body.fee = fee;
            inValue.Body.cardtype = cardtype;
            inValue.Body.cardtypetext = cardtypetext;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).getcardinfoAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewResponse ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.renew(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewRequest request) {
            return base.Channel.renew(request);
        }
        
        public bool renew(int merchantnumber, long transactionid, string group, string pwd, ref int pbsResponse, ref int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.pbsResponse = pbsResponse;
            inValue.Body.epayresponse = epayresponse;
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewResponse retVal = ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).renew(inValue);
            pbsResponse = retVal.Body.pbsResponse;
            epayresponse = retVal.Body.epayresponse;
            return retVal.Body.renewResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewResponse> ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap.renewAsync(ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewRequest request) {
            return base.Channel.renewAsync(request);
        }
        
        public System.Threading.Tasks.Task<ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewResponse> renewAsync(int merchantnumber, long transactionid, string group, string pwd, int pbsResponse, int epayresponse) {
            ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewRequest inValue = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewRequest();
            inValue.Body = new ZenvaLix.Transactions.Payments.EPay.EPayBackendService.renewRequestBody();
            inValue.Body.merchantnumber = merchantnumber;
            inValue.Body.transactionid = transactionid;
            inValue.Body.group = group;
            inValue.Body.pwd = pwd;
            inValue.Body.pbsResponse = pbsResponse;
            inValue.Body.epayresponse = epayresponse;
            return ((ZenvaLix.Transactions.Payments.EPay.EPayBackendService.PaymentSoap)(this)).renewAsync(inValue);
        }
    }
}
