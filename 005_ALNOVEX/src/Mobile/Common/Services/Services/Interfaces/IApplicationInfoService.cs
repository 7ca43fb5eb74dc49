/*
 * Contract returning the app's version and build as strings.
 */
namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface IApplicationInfoService
    {
        string GetVersion();
        string GetBuild();
    }
}
