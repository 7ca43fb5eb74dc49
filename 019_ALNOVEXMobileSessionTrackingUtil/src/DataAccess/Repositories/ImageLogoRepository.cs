/*
 * Binds the generic SQLite repository to ImageLogoEntity; every operation comes unchanged from
 * GenericRepository.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories
{
    public class ImageLogoRepository : GenericRepository<ImageLogoEntity>, IImageLogoRepository
    {
        public ImageLogoRepository(IDatabaseConnection databaseConnection) : base(databaseConnection)
        {
        }
    }
}
