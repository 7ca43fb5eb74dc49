/*
 * Contract for key lookup and row writes; in GenericRepository, failures surface as 0 or a blank
 * entity.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess
{
    public interface IGenericRepository<TEntity>
    {
        TEntity Get(string key);

        int Save(TEntity entity);

        int Update(TEntity entity);

        int Delete(TEntity entity);

        int DeleteAll();
    }
}
