// Stand-in for Xam.Plugin.WebView's FormsWebView (the members this app calls). It draws nothing:
// a Source change "loads" the page (an internet address is fetched once to learn whether it
// answers), raising OnNavigationError on failure and turning Navigating on and off. As on Android,
// only a link followed in the page asks OnNavigationStarted: the device follows links with
// StandInNavigate and calls page callbacks with
// StandInInvokeCallback; injected scripts are kept in StandInInjectedScripts.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public enum WebViewContentType
    {
        Internet,
        LocalFile,
        StringData
    }

    public class FormsWebView : View
    {
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Dictionary<string, Action<string>> _localCallbacks = new Dictionary<string, Action<string>>();
        private bool _settingFromDevice;

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(FormsWebView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FormsWebView)bindable).OnSourceChanged((string)newValue));

        public static readonly BindableProperty ContentTypeProperty = BindableProperty.Create(nameof(ContentType), typeof(WebViewContentType), typeof(FormsWebView), WebViewContentType.Internet);

        private static readonly BindablePropertyKey NavigatingPropertyKey = BindableProperty.CreateReadOnly(nameof(Navigating), typeof(bool), typeof(FormsWebView), false);

        public static readonly BindableProperty NavigatingProperty = NavigatingPropertyKey.BindableProperty;

        public event EventHandler<DecisionHandlerDelegate> OnNavigationStarted;

        /// <summary>
        /// Negative codes are connection failures (-2 host lookup); positive ones are HTTP statuses.
        /// </summary>
        public event EventHandler<int> OnNavigationError;

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public WebViewContentType ContentType
        {
            get => (WebViewContentType)GetValue(ContentTypeProperty);
            set => SetValue(ContentTypeProperty, value);
        }

        public bool Navigating
        {
            get => (bool)GetValue(NavigatingProperty);
            private set => SetValue(NavigatingPropertyKey, value);
        }

        /// <summary>
        /// Every script given to InjectJavascriptAsync, in order.
        /// </summary>
        public List<string> StandInInjectedScripts { get; } = new List<string>();

        public void AddLocalCallback(string functionName, Action<string> action)
        {
            _localCallbacks[functionName] = action;
        }

        public void RemoveLocalCallback(string functionName)
        {
            if (functionName != null)
            {
                _localCallbacks.Remove(functionName);
            }
        }

        public Task<string> InjectJavascriptAsync(string js)
        {
            StandInInjectedScripts.Add(js);
            return Task.FromResult(string.Empty);
        }

        public void Refresh()
        {
            Load(Source);
        }

        /// <summary>
        /// A link followed in the page: asks OnNavigationStarted, then loads the address unless a
        /// handler cancelled it or sent it to the device.
        /// </summary>
        public void StandInNavigate(string url)
        {
            if (!IsAllowed(url))
            {
                return;
            }

            _settingFromDevice = true;
            try
            {
                IElementController controller = this;
                controller.SetValueFromRenderer(ContentTypeProperty, WebViewContentType.Internet);
                controller.SetValueFromRenderer(SourceProperty, url);
            }
            finally
            {
                _settingFromDevice = false;
            }
            Load(url);
        }

        /// <summary>
        /// The page calls a callback registered with AddLocalCallback; false when none has that name.
        /// </summary>
        public bool StandInInvokeCallback(string name, string arg)
        {
            if (name == null || !_localCallbacks.TryGetValue(name, out var callback))
            {
                return false;
            }
            callback?.Invoke(arg);
            return true;
        }

        private void OnSourceChanged(string source)
        {
            if (_settingFromDevice || string.IsNullOrEmpty(source))
            {
                return;
            }

            // Loaded on the next turn of the main loop, as a platform view would, so bindings set
            // in the same pass (the behaviours' commands) are in place.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (source == Source)
                {
                    Load(source);
                }
            });
        }

        private bool IsAllowed(string url)
        {
            var decision = new DecisionHandlerDelegate { Uri = url };
            OnNavigationStarted?.Invoke(this, decision);
            if (decision.Cancel)
            {
                return false;
            }
            if (decision.OffloadOntoDevice)
            {
                if (System.Uri.TryCreate(url, UriKind.Absolute, out var uri))
                {
                    Device.OpenUri(uri);
                }
                return false;
            }
            return true;
        }

        private void Load(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return;
            }

            Navigating = true;
            var check = ContentType == WebViewContentType.Internet ? CheckAsync(source) : Task.FromResult(0);
            check.ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
            {
                if (t.Result != 0)
                {
                    OnNavigationError?.Invoke(this, t.Result);
                }
                Navigating = false;
            }));
        }

        private static async Task<int> CheckAsync(string url)
        {
            if (!System.Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                return 0;
            }
            if (StandInDevice.Offline)
            {
                return -2;
            }
            try
            {
                using (var response = await _httpClient.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    return response.IsSuccessStatusCode ? 0 : (int)response.StatusCode;
                }
            }
            catch (Exception)
            {
                return -2;
            }
        }
    }
}
