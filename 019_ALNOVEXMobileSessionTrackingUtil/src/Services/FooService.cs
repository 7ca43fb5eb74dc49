/*
 * Implements IFooService while declaring no members of its own.
 */
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public class FooService : IFooService
    {
    }
}
