/*
 * Repository for stored logo image entities; it adds nothing to the generic one.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories
{
    public interface IImageLogoRepository : IGenericRepository<ImageLogoEntity>
    {
    }
}
