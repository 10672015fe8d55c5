namespace ZenvaLix.Transactions.Payments.PayEx.PayEx.Test.PayExBackendService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class Initialize21 {
        
        private string initialize2ResultField;
        
        /// <remarks/>
        public string Initialize2Result {
            get {
                return this.initialize2ResultField;
            }
            set {
                this.initialize2ResultField = value;
            }
        }
    }
}
