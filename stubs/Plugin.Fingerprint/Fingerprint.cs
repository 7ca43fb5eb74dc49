// Stand-in for Plugin.Fingerprint: always available; an authentication request is shown as an
// alert (OK / Cancel) on the visible page, so the stand-in device shows it and answers it.
using System.Linq;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;

namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        FallbackRequested,
        Failed,
        Canceled,
        NotAvailable
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;

        public FingerprintAuthenticationResultStatus Status { get; set; }

        public string ErrorMessage { get; set; }
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }

        public string Reason { get; }

        public bool AllowAlternativeAuthentication { get; set; }

        public string FallbackTitle { get; set; }
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; set; } = new FingerprintImplementation();

        /// <summary>Android: the activity on the device's screen.</summary>
        public static Android.App.Activity CurrentActivity => Android.StandInDevice.CurrentActivity;
    }

    internal class FingerprintImplementation : IFingerprint
    {
        /// <summary>
        /// Always true, whatever the argument, unlike the plugin, which checks the device for a
        /// sensor and enrolled fingerprints.
        /// </summary>
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
        {
            return Task.FromResult(true);
        }

        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                var root = Application.Current?.MainPage;
                var page = VisiblePage(root?.Navigation.ModalStack.LastOrDefault() ?? root);
                if (page == null)
                {
                    return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable };
                }
                // Only Succeeded or Canceled come from the alert; AllowAlternativeAuthentication
                // and FallbackTitle are ignored, so FallbackRequested never arises, unlike the
                // plugin.
                var accepted = await page.DisplayAlert(authRequestConfig.Title, authRequestConfig.Reason, "OK", "Cancel");
                return new FingerprintAuthenticationResult
                {
                    Status = accepted ? FingerprintAuthenticationResultStatus.Succeeded : FingerprintAuthenticationResultStatus.Canceled
                };
            });
        }

        private static Page VisiblePage(Page page)
        {
            switch (page)
            {
                case FlyoutPage flyout:
                    return VisiblePage(flyout.Detail);
                case NavigationPage navigation:
                    return VisiblePage(navigation.CurrentPage);
                case TabbedPage tabbed:
                    return VisiblePage(tabbed.CurrentPage);
                default:
                    return page;
            }
        }
    }
}
