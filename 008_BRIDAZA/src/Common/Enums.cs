/*
 * Enumerations for setting kind, mail authentication family and country region, with explicit
 * values starting at zero.
 */
namespace BRIDAZA.Common
{
    public enum APPSETTINGTYPE
    {
        GENERAL = 0,
    }

    public enum AUTHENTICATION
    {
        POP3 = 0,
        SMTP = 1,
        INVALID = 2,
    }

    public enum COUNTRY
    {
        EMEA = 0,
        DAO = 1,
        AP = 2,
    }
}
