/*
 * Deprecated contract for connectivity checks. The interface and each of its members are marked
 * Obsolete, and the messages point callers to RefreshPage navigation, webview navigation errors
 * and request exceptions.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    [System.Obsolete("IConnectivityService has been deprecated.")]
    public interface IConnectivityService
    {
        [System.Obsolete("SwitchToRefreshView has been deprecated. Navigate to RefreshPage in ALNOVEX.MobileTemplate and implement INaviationAware to reload page as desired.")]
        void SwitchToRefreshView(Page page);

        [System.Obsolete("IsConnectedAsync has been deprecated. Handle connectivity issues through navigation error handler in webviews and by catching exceptions thrown by api requests.")]
        Task<bool> IsConnectedAsync();
    }
}
