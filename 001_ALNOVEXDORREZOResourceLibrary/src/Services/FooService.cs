/*
 * Empty class implementing IFooService; it declares no members of its own.
 */
namespace ALNOVEX.DORREZO.ResourceLibrary.Services
{
	public class FooService : IFooService
	{


	}
}
