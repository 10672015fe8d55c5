// Written for the build: the pieces of the ePay PaymentSoap service reference that its contract and client (ZenvaLix.Transactions.Payments.EPay's
// EPayBackendService.cs and PaymentSoapClient.cs) use and that are nowhere in the tree. The message contracts wrap the body of
// their message unwrapped, as the CODEGEN notes on the contract describe; the three bodies take the fields the client sets and reads.
namespace ZenvaLix.Transactions.Payments.EPay.EPayBackendService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getPbsErrorRequest {
        
        /// <summary>
        /// IsWrapped=false means WCF writes no wrapper element of its own, so this single member
        /// becomes the element inside the SOAP body. Its Name and Namespace must match what the
        /// service expects for this operation. Renaming either still compiles, but the request no
        /// longer matches the operation.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getPbsError", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public getPbsErrorRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getPbsErrorResponse {
        
        /// <summary>
        /// The reply's body element is named after the operation with a "Response" suffix. When the
        /// reply is read, that element is deserialized into Body, and callers take the result
        /// fields from there.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getPbsErrorResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public getPbsErrorResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getEpayErrorRequest {
        
        /// <summary>
        /// Order=0 puts this member first among the body members. Since it is the only one, the
        /// value only matters if another body member is added to this contract.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getEpayError", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public getEpayErrorRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getEpayErrorResponse {
        
        /// <summary>
        /// This has the same shape as every response contract here: one unwrapped member under the
        /// service namespace, so the whole reply body maps onto a single object.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getEpayErrorResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public getEpayErrorResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class captureRequest {
        
        /// <summary>
        /// This is the request element for capture. The fields sent live in captureRequestBody, and
        /// the reply comes back through captureResponse, which follows.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="capture", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public captureRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class captureResponse {
        
        /// <summary>
        /// The element name must be the request element's name plus "Response". If it differs, the
        /// reply element does not match this member, and Body is left null after the call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="captureResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public captureResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class move_as_capturedRequest {
        
        /// <summary>
        /// The element name keeps the underscores of the operation name. The C# class name follows
        /// it because the element name is taken from Name, not from the class.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="move_as_captured", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public move_as_capturedRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class move_as_capturedResponse {
        
        /// <summary>
        /// The reply body is read into move_as_capturedResponseBody, declared further down, which
        /// holds a boolean result and a response code.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="move_as_capturedResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public move_as_capturedResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class deleteRequest {
        
        /// <summary>
        /// This is the request element for delete. Only its Name differs from the other request
        /// contracts, so copying this pattern for a new operation means changing Name and the body
        /// type together.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="delete", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public deleteRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class deleteResponse {
        
        /// <summary>
        /// The reply is read into deleteResponseBody, declared further down. Its result and
        /// response code fields follow the same order as the move_as_captured reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="deleteResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public deleteResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class creditRequest {
        
        /// <summary>
        /// This is the request element for credit. Its namespace matches every other contract here,
        /// and a different namespace would make the service not recognise the element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="credit", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public creditRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class creditResponse {
        
        /// <summary>
        /// The reply for credit maps onto creditResponseBody in the same single-member way as the
        /// other responses.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="creditResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public creditResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getcardtypeRequest {
        
        /// <summary>
        /// The element name is all lower case, exactly as the operation is named. Casing matters
        /// because XML element names are compared case-sensitively.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getcardtype", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public getcardtypeRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getcardtypeResponse {
        
        /// <summary>
        /// The reply element for getcardtype is deserialized into the Body field of this contract.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getcardtypeResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public getcardtypeResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class gettransactionRequest {
        
        /// <summary>
        /// This is the request element for gettransaction. Its body type,
        /// gettransactionRequestBody, is declared further down with its field order.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="gettransaction", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public gettransactionRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class gettransactionResponse {
        
        /// <summary>
        /// The reply for gettransaction maps onto gettransactionResponseBody. The transaction
        /// record it holds is of type TransactionInformationType.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="gettransactionResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public gettransactionResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class gettransactionlistRequest {
        
        /// <summary>
        /// This is the request element for gettransactionlist, unwrapped like the rest, so the body
        /// type's own element becomes the root of the SOAP body.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="gettransactionlist", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public gettransactionlistRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class gettransactionlistResponse {
        
        /// <summary>
        /// The reply element for gettransactionlist is read into the single Body field.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="gettransactionlistResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public gettransactionlistResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getcardinfoRequest {
        
        /// <summary>
        /// This is the request element for getcardinfo. Its body type decides which child elements
        /// are written under it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getcardinfo", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public getcardinfoRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getcardinfoResponse {
        
        /// <summary>
        /// The reply for getcardinfo is deserialized into getcardinfoResponseBody.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getcardinfoResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public getcardinfoResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class renewRequest {
        
        /// <summary>
        /// This is the request element for renew. Like every request contract here, it pairs with a
        /// response contract whose element name adds "Response".
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="renew", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public renewRequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class renewResponse {
        
        /// <summary>
        /// This is the last message contract. The renew reply is read into renewResponseBody.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="renewResponse", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment", Order=0)]
        public renewResponseBody Body;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class move_as_capturedResponseBody {
        
        /// <summary>
        /// Order sets the sequence in which DataContractSerializer writes and expects these
        /// elements: the result first, then epayresponse. If the element is absent from a reply,
        /// the field keeps its default, so a missing result reads as false.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool move_as_capturedResult;
        
        /// <summary>
        /// This is the service's response code, returned next to the boolean result. If the element
        /// is absent, the field stays 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int epayresponse;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class deleteResponseBody {
        
        /// <summary>
        /// The delete reply uses the same layout as move_as_captured: the boolean result at Order
        /// 0, then the response code at Order 1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool deleteResult;
        
        /// <summary>
        /// This member is not marked EmitDefaultValue=false, so when the body is serialized the
        /// field is always written, even when it holds 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int epayresponse;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class gettransactionRequestBody {
        
        /// <summary>
        /// This field is written first and always sent. If a caller leaves it unset, 0 goes out as
        /// the merchant number.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int merchantnumber;
        
        /// <summary>
        /// The field is a long, so an identifier wider than 32 bits passes through unchanged. It is
        /// always written, second in sequence.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long transactionid;
        
        /// <summary>
        /// With EmitDefaultValue=false, a null password leaves the element out of the request
        /// entirely rather than sending it empty. A non-null empty string is still written.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string pwd;
        
        /// <summary>
        /// This member is also omitted when null. A non-null instance is written with whatever its
        /// ExtensionData holds, since it declares no fields.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public TransactionInformationType transactionInformation;
        
        /// <summary>
        /// This field is written last and, lacking EmitDefaultValue=false, is always written, so a
        /// caller that never sets it sends 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int epayresponse;
    }
    
    /// <summary>
    /// The transaction record the service returns from gettransaction and gettransactionlist. Its fields are
    /// nowhere in the tree and no caller reads one, so it declares none: what the service sends is kept in
    /// ExtensionData.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TransactionInformationType", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public partial class TransactionInformationType : System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// The serializer puts here each element of the record that the type has no member for,
        /// which here is all of them. Serializing the object again writes those elements back out,
        /// so the record passes through unchanged without being parsed.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
