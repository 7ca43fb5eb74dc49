// Stand-in for Prism 7.2 (Prism.AppModel): application store and lifecycle interfaces the parts use.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.AppModel
{
    public interface IApplicationStore
    {
        IDictionary<string, object> Properties { get; }

        Task SavePropertiesAsync();
    }

    /// <summary>Over Application.Current.Properties.</summary>
    public class ApplicationStore : IApplicationStore
    {
        public IDictionary<string, object> Properties => Application.Current.Properties;

        public Task SavePropertiesAsync() => Application.Current.SavePropertiesAsync();
    }

    /// <summary>Told when the app sleeps and resumes (the current page and its view model).</summary>
    public interface IApplicationLifecycleAware
    {
        void OnResume();

        void OnSleep();
    }

    /// <summary>Told when its page appears and disappears (the page and its view model).</summary>
    public interface IPageLifecycleAware
    {
        void OnAppearing();

        void OnDisappearing();
    }

    /// <summary>Navigation and dialog parameters are copied onto same-named properties (case ignored).</summary>
    public interface IAutoInitialize
    {
    }
}
