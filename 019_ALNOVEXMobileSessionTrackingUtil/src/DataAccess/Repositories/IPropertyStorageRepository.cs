/*
 * Adds an insert-or-update call for PropertyStorage rows to the generic repository contract.
 */
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories
{
    public interface IPropertyStorageRepository : IGenericRepository<PropertyStorage>
    {
        int SaveOrReplace(PropertyStorage entity);
    }
}
