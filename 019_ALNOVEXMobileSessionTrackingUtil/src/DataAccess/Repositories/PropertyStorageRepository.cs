using Models = ALNOVEX.Mobile.SessionTracking.Utilities.Models;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories
{
    public class PropertyStorageRepository : GenericRepository<Models.PropertyStorage>, IPropertyStorageRepository
    {
        #region constructor

        public PropertyStorageRepository(IDatabaseConnection databaseConnection) : base(databaseConnection)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Inserts when the stored value for the key is null or empty, otherwise updates. A row
        /// whose value is empty is therefore inserted again, which hits the existing key and
        /// returns 0.
        /// </summary>
        public int SaveOrReplace(Models.PropertyStorage property)
        {
            var response = Get(property.Key).Value;
            if (string.IsNullOrEmpty(response))
                return Save(property);

            return Update(property);
        }

        #endregion
    }
}
