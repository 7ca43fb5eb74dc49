/*
 * Implements the session manager interface for Android with members that take no action.
 * StartVLDSession completes at once with false, so a caller awaiting it always sees the session as
 * not started.
 */
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ALNOVEX.Mobile.HealthDataManager.Services.Interfaces;

namespace ALNOVEX.Mobile.HealthDataManager.Android.Services.Implementations
{
    public class VLDSessionManagerService : IVLDSessionManagerService
    {
		public void GetHistoricalHealthData()
		{
			
		}

		public void ObserveCurrentSubscriptions()
		{
			
		}

		void IVLDSessionManagerService.EndVLDSession()
		{
			
		}

		void IVLDSessionManagerService.SetHealthDataSuscription()
		{
			
		}

		Task<bool> IVLDSessionManagerService.StartVLDSession()
		{
			return Task.FromResult(false);
		}
		
    }
}
