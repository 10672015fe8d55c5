/*
 * Defines three enums that the SOAP client exchanges with the payment service as data contracts.
 * One of them is CardType, which getcardinfo in PaymentSoapClient sends and reads back through its
 * cardtype argument. The serializer writes each value by member name, so the names here form the
 * wire format, while the numbers fix only the in-process integer value. Each type's data contract
 * name and namespace must match the service schema for the values to map.
 */
namespace ZenvaLix.Transactions.Payments.EPay.EPayBackendService
{
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// An unset CardType field holds 0, which is ALL, so a request built without assigning cardtype
    /// still sends a defined member name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="CardType", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public enum CardType
    {
        
        /// <summary>
        /// With no Value given, the member name itself is the serialized text, so renaming any
        /// member here changes what is sent and what can be read back.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ALL = 0,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DANKORT = 1,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VISA_DANKORT = 2,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VISA_ELECTRON_FOREIGN = 3,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MASTERCARD = 4,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MASTERCARD_FOREIGN = 5,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VISA_ELECTRON = 6,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        JCB = 7,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DINERS = 8,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MAESTRO = 9,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AMERICAN_EXPRESS = 10,
        
        /// <summary>
        /// UNKNOWN is 11, not 0, so the zero default of an unassigned field never reads as UNKNOWN.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UNKNOWN = 11,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EDK = 12,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DINERS_FOREIGN = 13,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AMERICAN_EXPRESS_FOREIGN = 14,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MAESTRO_FOREIGN = 15,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FORBRUGSFORENINGEN = 16,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EWIRE = 17,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VISA = 18,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IKANO = 19,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        OTHERS = 20,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NORDEA_SOLO = 21,
        
        /// <summary>
        /// DANSKE_BANK here is 22 while AcquirerType.DANSKE_BANK is 3, and EWIRE is 17 here versus
        /// 5 there, so casting between the two enums through int lands on unrelated members.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DANSKE_BANK = 22,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BG_BANK = 23,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LIC_MASTERCARD = 24,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LIC_MASTERCARD_FOREIGN = 25,
    }
    
    /// <summary>
    /// The zero default is MODE_PRODUCTION, so a PayMode left unassigned reads as production rather
    /// than test.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="PayMode", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public enum PayMode
    {
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MODE_PRODUCTION = 0,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MODE_TEST = 1,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MODE_EPAY = 2,
    }
    
    /// <summary>
    /// Here UNKNOWN holds the zero default, so an AcquirerType left unassigned reads as UNKNOWN.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AcquirerType", Namespace="https://ssl.ditonlinebetalingssystem.dk/remote/payment")]
    public enum AcquirerType
    {
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UNKNOWN = 0,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PBS = 1,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EUROLINE = 2,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DANSKE_BANK = 3,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NORDEA = 4,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EWIRE = 5,
    }
}
