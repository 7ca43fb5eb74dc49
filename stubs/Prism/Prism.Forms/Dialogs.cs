// Stand-in for Prism 7.2 (Prism.Services.Dialogs): dialogs shown as a modal page holding the dialog view.
using System;
using System.Collections.Generic;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services.Dialogs
{
    public interface IDialogParameters : IEnumerable<KeyValuePair<string, object>>
    {
        object this[string key] { get; }

        int Count { get; }

        IEnumerable<string> Keys { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);

        IEnumerable<T> GetValues<T>(string key);

        bool TryGetValue<T>(string key, out T value);
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
        public DialogParameters()
        {
        }

        public DialogParameters(string query) : base(query)
        {
        }
    }

    public interface IDialogResult
    {
        Exception Exception { get; }

        IDialogParameters Parameters { get; }
    }

    public class DialogResult : IDialogResult
    {
        public Exception Exception { get; set; }

        public IDialogParameters Parameters { get; set; }
    }

    /// <summary>The view model of a dialog view.</summary>
    public interface IDialogAware
    {
        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);

        event Action<IDialogParameters> RequestClose;
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    /// <summary>Creates the registered dialog view, gives it its view model, and shows it modally over the
    /// current page until the view model asks to close (and allows it).</summary>
    public class DialogService : IDialogService
    {
        readonly IContainerProvider _container;

        public DialogService(IContainerProvider container)
        {
            _container = container;
        }

        internal static string DialogKey(string name) => "dialog:" + name;

        public async void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            try
            {
                parameters = parameters ?? new DialogParameters();
                var view = (BindableObject)_container.Resolve(typeof(object), DialogKey(name));
                if (ViewModelLocator.GetAutowireViewModel(view) == null)
                {
                    ViewModelLocator.SetAutowireViewModel(view, true);
                }
                var dialogAware = view.BindingContext as IDialogAware
                    ?? throw new InvalidOperationException($"The view model of dialog '{name}' does not implement IDialogAware.");
                // Prism's Forms DialogService lays a dialog View over the current page's content.
                // This stub instead takes either a View or a Page and pushes the host page
                // modally, so the dialog sits on the owner's ModalStack until it closes.
                var hostPage = view as Page ?? new ContentPage { Content = (View)view, BackgroundColor = Color.FromRgba(0, 0, 0, 0.5) };
                var ownerPage = PageUtilities.GetCurrentPage(Application.Current.MainPage);
                Action<IDialogParameters> requestClose = null;
                requestClose = async closeParameters =>
                {
                    if (!dialogAware.CanCloseDialog())
                    {
                        return;
                    }
                    dialogAware.RequestClose -= requestClose;
                    await PageNavigationService.Run(async () => (await hostPage.Navigation.PopModalAsync()) != null);
                    dialogAware.OnDialogClosed();
                    callback?.Invoke(new DialogResult { Parameters = closeParameters ?? new DialogParameters() });
                };
                dialogAware.RequestClose += requestClose;
                if (dialogAware is IAutoInitialize && parameters is ParametersBase parametersBase)
                {
                    parametersBase.AutoInitialize(dialogAware);
                }
                dialogAware.OnDialogOpened(parameters);
                await ownerPage.Navigation.PushModalAsync(hostPage);
            }
            catch (Exception ex)
            {
                callback?.Invoke(new DialogResult { Exception = ex, Parameters = new DialogParameters() });
            }
        }
    }
}
