/*
 * An interface that declares no members, so it asks nothing of its implementers.
 */
namespace ALNOVEX.DORREZO.ResourceLibrary.Services
{
    public interface IFooService
    {
    }
}
