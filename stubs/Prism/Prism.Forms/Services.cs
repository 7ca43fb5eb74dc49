// Stand-in for Prism 7.2 (Prism.Services): alerts and action sheets shown on the current page.
using System.Threading.Tasks;
using Prism.Common;
using Xamarin.Forms;

namespace Prism.Services
{
    /// <summary>
    /// Prism's interface also has an IActionSheetButton overload of DisplayActionSheetAsync, which
    /// this stub leaves out.
    /// </summary>
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);

        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    /// <summary>Through Page.DisplayAlert/DisplayActionSheet of the page the user sees.</summary>
    public class PageDialogService : IPageDialogService
    {
        /// <summary>
        /// This stub finds the page statically; Prism's service takes an IApplicationProvider
        /// instead.
        /// </summary>
        static Page CurrentPage => PageUtilities.GetCurrentPage(Application.Current.MainPage);

        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            CurrentPage.DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
            CurrentPage.DisplayAlert(title, message, acceptButton, cancelButton);

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) =>
            CurrentPage.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
    }
}
