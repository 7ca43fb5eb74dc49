/*
 * Declares an empty service interface that has no members.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public interface IFooService
    {
    }
}
