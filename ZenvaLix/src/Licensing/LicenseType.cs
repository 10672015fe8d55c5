/*
 * Internal LicenseStatus uses default numbering from 0, while public LicenseType assigns explicit
 * values and leaves 1 unused.
 */
namespace ZenvaLix.Licensing
{
    enum LicenseStatus
    {
        Valid,
        InvalidKey,
        Invalid,
        AuthenticationsExceeded
    }

    public enum LicenseType
    {
        Developer = 0,
        Pro = 2,
        EnterpriseUmbraco = 3,
        Free = 4,
        Charity = 5,
        EnterpriseSitecore = 6,
        EnterpriseKentico = 7,
        EnterpriseSitefinity = 8
    }
}
