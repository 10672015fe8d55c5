namespace ZenvaLix.Transactions.Payments.EPay.EPayBackendService {
    using System.Diagnostics;
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class getPbsErrorRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int language;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int pbsresponsecode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string pwd;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string pbsresponsestring;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int epayresponse;
        
        public getPbsErrorRequestBody() {
        }
        
        public getPbsErrorRequestBody(int merchantnumber, int language, int pbsresponsecode, string pwd, string pbsresponsestring, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.language = language;
            this.pbsresponsecode = pbsresponsecode;
            this.pwd = pwd;
            this.pbsresponsestring = pbsresponsestring;
            this.epayresponse = epayresponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class getPbsErrorResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool getPbsErrorResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pbsresponsestring;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int epayresponse;
        
        public getPbsErrorResponseBody() {
        }
        
        public getPbsErrorResponseBody(bool getPbsErrorResult, string pbsresponsestring, int epayresponse) {
            this.getPbsErrorResult = getPbsErrorResult;
            this.pbsresponsestring = pbsresponsestring;
            this.epayresponse = epayresponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class getEpayErrorRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int language;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int epayresponsecode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string pwd;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string epayresponsestring;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int epayresponse;
        
        public getEpayErrorRequestBody() {
        }
        
        public getEpayErrorRequestBody(int merchantnumber, int language, int epayresponsecode, string pwd, string epayresponsestring, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.language = language;
            this.epayresponsecode = epayresponsecode;
            this.pwd = pwd;
            this.epayresponsestring = epayresponsestring;
            this.epayresponse = epayresponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class getEpayErrorResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool getEpayErrorResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string epayresponsestring;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int epayresponse;
        
        public getEpayErrorResponseBody() {
        }
        
        public getEpayErrorResponseBody(bool getEpayErrorResult, string epayresponsestring, int epayresponse) {
            this.getEpayErrorResult = getEpayErrorResult;
            this.epayresponsestring = epayresponsestring;
            this.epayresponse = epayresponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class captureRequestBody {
        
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
        public int pbsResponse;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int epayresponse;
        
        public captureRequestBody() {
        }
        
        public captureRequestBody(int merchantnumber, long transactionid, int amount, string group, string pwd, int pbsResponse, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.transactionid = transactionid;
            this.amount = amount;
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
    public partial class captureResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool captureResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int pbsResponse;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int epayresponse;
        
        public captureResponseBody() {
        }
        
        public captureResponseBody(bool captureResult, int pbsResponse, int epayresponse) {
            this.captureResult = captureResult;
            this.pbsResponse = pbsResponse;
            this.epayresponse = epayresponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class move_as_capturedRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long transactionid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string group;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string pwd;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int epayresponse;
        
        public move_as_capturedRequestBody() {
        }
        
        public move_as_capturedRequestBody(int merchantnumber, long transactionid, string group, string pwd, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.transactionid = transactionid;
            this.group = group;
            this.pwd = pwd;
            this.epayresponse = epayresponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class deleteRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long transactionid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string group;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string pwd;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int epayresponse;
        
        public deleteRequestBody() {
        }
        
        public deleteRequestBody(int merchantnumber, long transactionid, string group, string pwd, int epayresponse) {
            this.merchantnumber = merchantnumber;
            this.transactionid = transactionid;
            this.group = group;
            this.pwd = pwd;
            this.epayresponse = epayresponse;
        }
    }
}
