/*
 * An IFooService implementation with no members beyond an empty constructor.
 */
namespace ResourceLibrary.FeaturedList.Services
{
    public class FooService : IFooService
    {
        public FooService()
        {
        }
    }
}
