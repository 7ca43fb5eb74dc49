/*
 * Tests reachability with a GET to a configured URL under a short client timeout, treating any
 * exception as offline. It also swaps a page's content for a RefreshView.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using RefreshView = ALNOVEX.Mobile.Common.Services.Views.RefreshView;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    public class ConnectivityService : IConnectivityService, IDisposable
    {
        readonly string _connectivityCheckUrl;
        readonly HttpClient _httpClient;

        public ConnectivityService(
            string connectivityCheckUrl,
            int connectivityCheckmsTimeout
            )
        {
            _connectivityCheckUrl = connectivityCheckUrl;
            // The timeout is given in milliseconds. For example, 5000 gives a five-second limit,
            // while 0 is rejected by the Timeout setter.
            _httpClient = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(connectivityCheckmsTimeout) };
        }

        public async Task<bool> IsConnectedAsync()
        {
            try
            {
                // Any reply counts as connected, including 404 or 500. Only an exception, such as
                // a DNS failure, no network or a timeout, gives false.
                await _httpClient.GetAsync(_connectivityCheckUrl);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }

        /// <summary>
        /// Pages that are not ContentPage are left unchanged. When the content is a ContentView
        /// with a ControlTemplate, only its inner content is replaced so the template stays. In
        /// every other case the whole page content is replaced.
        /// </summary>
        public void SwitchToRefreshView(Page page)
        {
            if (page is ContentPage)
            {
                var contentPage = (page as ContentPage);

                if ((contentPage.Content as ContentView) != null)
                {
                    var contentView = (contentPage.Content as ContentView);

                    if (contentView.ControlTemplate != null)
                    {
                        contentView.Content = new RefreshView(contentPage);
                    }
                    else
                    {
                        contentPage.Content = new RefreshView(contentPage);
                    }
                }
                else
                {
                    contentPage.Content = new RefreshView(contentPage);
                }
            }
        }
    }
}
