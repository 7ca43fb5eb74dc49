/*
 * An empty interface for the incentive API service; it declares no members.
 */
namespace ALNOVEX.Incentive.Mobile.Module.Services
{
    public interface IIncentiveApiService
    {
    }
}
