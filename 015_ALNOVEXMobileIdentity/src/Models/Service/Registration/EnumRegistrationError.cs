/*
 * Registration error kinds; only Username is defined.
 */
namespace ALNOVEX.MobileIdentity.Models.Service.Registration
{
    public enum EnumRegistrationError
    {
        Username
    }
}
