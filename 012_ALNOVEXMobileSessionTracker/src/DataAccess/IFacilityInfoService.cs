/*
 * A storage contract for FacilityInfo records, read as the most recent one or by integer facility
 * id.
 */
using ALNOVEX.Mobile.SessionTracker.Models;

namespace ALNOVEX.Mobile.SessionTracker.DataAccess
{
    public interface IFacilityInfoService
    {
        FacilityInfo GetLast();
        FacilityInfo GetFacilityByFacilityId(int facilityId);
        int SaveFacilityInfo(FacilityInfo facilityInfo);
        void CleanupTable();
    }
}
