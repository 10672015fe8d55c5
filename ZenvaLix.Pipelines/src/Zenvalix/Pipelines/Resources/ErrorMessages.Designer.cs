namespace ZenvaLix.Pipelines.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up the pipeline tasks' error messages
    ///   (ErrorMessages.resx beside it, embedded as ZenvaLix.Pipelines.Resources.ErrorMessages).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ErrorMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ErrorMessages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenvaLix.Pipelines.Resources.ErrorMessages", typeof(ErrorMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Can not add product family '{0}' to the basket.
        /// </summary>
        internal static string CannotAddProductFamilyToBasket {
            get {
                return ResourceManager.GetString("CannotAddProductFamilyToBasket", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Line item '{0}' does not exist.
        /// </summary>
        internal static string LineItemDoesNotExist {
            get {
                return ResourceManager.GetString("LineItemDoesNotExist", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No member is logged on.
        /// </summary>
        internal static string NoMemberLoggedOn {
            get {
                return ResourceManager.GetString("NoMemberLoggedOn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find any product catalog group matching the current URL.
        /// </summary>
        internal static string NoProductCatalogGroupSupportingUrl {
            get {
                return ResourceManager.GetString("NoProductCatalogGroupSupportingUrl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Price is not valid: it can not be negative.
        /// </summary>
        internal static string PriceIsNotValid {
            get {
                return ResourceManager.GetString("PriceIsNotValid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product '{0}' does not exist.
        /// </summary>
        internal static string ProductDoesNotExist {
            get {
                return ResourceManager.GetString("ProductDoesNotExist", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase order does not belong to current member.
        /// </summary>
        internal static string PurchaseOrderDoesNotBelongToMember {
            get {
                return ResourceManager.GetString("PurchaseOrderDoesNotBelongToMember", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variant '{1}' of product '{0}' does not exist.
        /// </summary>
        internal static string VariantDoesNotExist {
            get {
                return ResourceManager.GetString("VariantDoesNotExist", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VAT rate is not valid: it can not be negative.
        /// </summary>
        internal static string VATRateIsNotValid {
            get {
                return ResourceManager.GetString("VATRateIsNotValid", resourceCulture);
            }
        }
    }
}
