/*
 * Defines three named ways VAT can be calculated, one of which depends on the catalog.
 */
namespace ZenvaLix.Catalog {
    public enum VatCalculationMode {
        CatalogDependent,
        AlwaysInclude,
        NeverInclude
    }
}
