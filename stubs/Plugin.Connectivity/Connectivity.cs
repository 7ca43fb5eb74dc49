// Stand-in for Plugin.Connectivity: the network state is the Xamarin.Essentials stand-in's
// (set by the stand-in device); a remote host is reachable whenever the device is online.
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.Connectivity
{
    public interface IConnectivity
    {
        bool IsConnected { get; }

        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    internal class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected => Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.None
            && Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Unknown;

        public Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException(nameof(host));
            }
            return Task.FromResult(Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet);
        }
    }
}
