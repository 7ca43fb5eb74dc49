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
        /// Inserts when no row is stored for the key, otherwise updates. Get returns a blank
        /// entity for a missing key, so its empty Key tells the two apart; a row whose value is
        /// empty is updated.
        /// </summary>
        public int SaveOrReplace(Models.PropertyStorage property)
        {
            var response = Get(property.Key).Key;
            if (string.IsNullOrEmpty(response))
                return Save(property);

            return Update(property);
        }

        #endregion
    }
}
