namespace ZenvaLix.Transactions.Payments.EPay.EPayBackendService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class creditRequestBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long transactionid;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int amount;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string group;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string pwd;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int pbsresponse;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int epayresponse;
        
        public creditRequestBody() {
        }
        
        public creditRequestBody(int merchantnumber, long transactionid, int amount, string group, string pwd, int pbsresponse, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.transactionid = transactionid;
            this.amount = amount;
            this.group = group;
            this.pwd = pwd;
            this.pbsresponse = pbsresponse;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class creditResponseBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool creditResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int pbsresponse;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int epayresponse;
        
        public creditResponseBody() {
        }
        
        public creditResponseBody(bool creditResult, int pbsresponse, int epayresponse) {
            this.creditResult = creditResult;
            this.pbsresponse = pbsresponse;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class getcardtypeRequestBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string cardnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int cardtypeid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string cardname;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int epayresponse;
        
        public getcardtypeRequestBody() {
        }
        
        public getcardtypeRequestBody(int merchantnumber, string cardnumber, int cardtypeid, string cardname, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.cardnumber = cardnumber;
            this.cardtypeid = cardtypeid;
            this.cardname = cardname;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class getcardtypeResponseBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool getcardtypeResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int cardtypeid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string cardname;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int epayresponse;
        
        public getcardtypeResponseBody() {
        }
        
        public getcardtypeResponseBody(bool getcardtypeResult, int cardtypeid, string cardname, int epayresponse) {
            this.getcardtypeResult = getcardtypeResult;
            this.cardtypeid = cardtypeid;
            this.cardname = cardname;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class gettransactionResponseBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool gettransactionResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public TransactionInformationType transactionInformation;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int epayresponse;
        
        public gettransactionResponseBody() {
        }
        
        public gettransactionResponseBody(bool gettransactionResult, TransactionInformationType transactionInformation, int epayresponse) {
            this.gettransactionResult = gettransactionResult;
            this.transactionInformation = transactionInformation;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class gettransactionlistRequestBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public TransactionStatus status;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public System.DateTime searchdatestart;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.DateTime searchdateend;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string searchorderid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string searchgroup;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string pwd;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public TransactionInformationType[] transactionInformationAry;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int epayresponse;
        
        public gettransactionlistRequestBody() {
        }
        
        public gettransactionlistRequestBody(int merchantnumber, TransactionStatus status, System.DateTime searchdatestart, System.DateTime searchdateend, string searchorderid, string searchgroup, string pwd, TransactionInformationType[] transactionInformationAry, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.status = status;
            this.searchdatestart = searchdatestart;
            this.searchdateend = searchdateend;
            this.searchorderid = searchorderid;
            this.searchgroup = searchgroup;
            this.pwd = pwd;
            this.transactionInformationAry = transactionInformationAry;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class gettransactionlistResponseBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool gettransactionlistResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public TransactionInformationType[] transactionInformationAry;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int epayresponse;
        
        public gettransactionlistResponseBody() {
        }
        
        public gettransactionlistResponseBody(bool gettransactionlistResult, TransactionInformationType[] transactionInformationAry, int epayresponse) {
            this.gettransactionlistResult = gettransactionlistResult;
            this.transactionInformationAry = transactionInformationAry;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class getcardinfoRequestBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string cardno_prefix;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int amount;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int currency;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int acquirer;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int fee;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public CardType cardtype;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string cardtypetext;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int epayresponse;
        
        public getcardinfoRequestBody() {
        }
        
        public getcardinfoRequestBody(int merchantnumber, string cardno_prefix, int amount, int currency, int acquirer, int fee, CardType cardtype, string cardtypetext, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.cardno_prefix = cardno_prefix;
            this.amount = amount;
            this.currency = currency;
            this.acquirer = acquirer;
            this.fee = fee;
            this.cardtype = cardtype;
            this.cardtypetext = cardtypetext;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class getcardinfoResponseBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool getcardinfoResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int acquirer;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int fee;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public CardType cardtype;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string cardtypetext;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int epayresponse;
        
        public getcardinfoResponseBody() {
        }
        
        public getcardinfoResponseBody(bool getcardinfoResult, int acquirer, int fee, CardType cardtype, string cardtypetext, int epayresponse) {
            this.getcardinfoResult = getcardinfoResult;
            this.acquirer = acquirer;
            this.fee = fee;
            this.cardtype = cardtype;
            this.cardtypetext = cardtypetext;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class renewRequestBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long transactionid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string group;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string pwd;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int pbsResponse;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int epayresponse;
        
        public renewRequestBody() {
        }
        
        public renewRequestBody(int merchantnumber, long transactionid, string group, string pwd, int pbsResponse, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.transactionid = transactionid;
            this.group = group;
            this.pwd = pwd;
            this.pbsResponse = pbsResponse;
            this.epayresponse = epayresponse;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public class renewResponseBody: object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool renewResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int pbsResponse;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int epayresponse;
        
        public renewResponseBody() {
        }
        
        public renewResponseBody(bool renewResult, int pbsResponse, int epayresponse) {
            this.renewResult = renewResult;
            this.pbsResponse = pbsResponse;
            this.epayresponse = epayresponse;
        }
    }
}
