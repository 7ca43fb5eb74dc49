/*
 * Contract for a VLD session: StartVLDSession reports success asynchronously as a bool, while the
 * subscription, history and end calls return nothing.
 */
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.HealthDataManager.Services.Interfaces
{
    public interface IVLDSessionManagerService
    {
        Task<bool> StartVLDSession();

        void EndVLDSession();

        void SetHealthDataSuscription();

        void GetHistoricalHealthData();

        void ObserveCurrentSubscriptions();
    }
}
