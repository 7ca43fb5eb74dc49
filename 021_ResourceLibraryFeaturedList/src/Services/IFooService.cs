/*
 * Declares an empty service interface that has no members.
 */
namespace ResourceLibrary.FeaturedList.Services
{
    public interface IFooService
    {
    }
}
