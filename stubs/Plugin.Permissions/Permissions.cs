// Stand-in for Plugin.Permissions: a permission is granted unless the stand-in device refused it
// (Xamarin.Essentials.StandInDevice.DeniedPermissions, by the permission's name).
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Unknown,
        Location
    }

    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted,
        Restricted,
        Unknown
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();
    }

    internal class PermissionsImplementation : IPermissions
    {
        /// <summary>
        /// Only Denied or Granted; the plugin asks the OS and can also report Unknown, Disabled or
        /// Restricted.
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            var denied = Xamarin.Essentials.StandInDevice.DeniedPermissions.Contains(permission.ToString());
            return Task.FromResult(denied ? PermissionStatus.Denied : PermissionStatus.Granted);
        }
    }
}
