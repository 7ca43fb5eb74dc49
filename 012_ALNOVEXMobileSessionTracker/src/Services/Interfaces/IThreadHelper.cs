using Prism.Navigation;

namespace ALNOVEX.Mobile.SessionTracker.Services.Interfaces
{
    /// <summary>
    /// Navigation must run on the UI thread.
    /// </summary>
    public interface IThreadHelper
    {
        //Can be used with either the navigation service or Application.Current.MainPage.DisplayAlert();
        void NavigateOnUIThread(string page, NavigationParameters parameters);
    }
}
