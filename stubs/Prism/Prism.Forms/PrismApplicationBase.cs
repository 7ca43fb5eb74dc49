// Stand-in for Prism 7.2 (Prism.PrismApplicationBase): start-up of a Prism application, written from the app's calls.
using System;
using System.Linq;
using Prism.AppModel;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Logging;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Prism
{
    /// <summary>Builds the container (required types, platform, app), configures and initialises the
    /// modules, then calls OnInitialized; forwards sleep/resume to the current page and its view model.</summary>
    public abstract class PrismApplicationBase : Application
    {
        readonly IPlatformInitializer _platformInitializer;
        readonly bool _setFormsDependencyResolver;
        IContainerExtension _containerExtension;

        protected PrismApplicationBase() : this(null, false)
        {
        }

        protected PrismApplicationBase(IPlatformInitializer platformInitializer) : this(platformInitializer, false)
        {
        }

        protected PrismApplicationBase(IPlatformInitializer platformInitializer, bool setFormsDependencyResolver)
        {
            _platformInitializer = platformInitializer;
            _setFormsDependencyResolver = setFormsDependencyResolver;
            ModalPopped += (s, e) => PageNavigationService.OnSystemBack(e.Modal, PageUtilities.GetCurrentPage(MainPage));
            ConfigureViewModelLocator();
            Initialize();
            OnInitialized();
        }

        public IContainerProvider Container => _containerExtension;

        protected INavigationService NavigationService { get; set; }

        protected virtual void ConfigureViewModelLocator()
        {
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) => view is Page page
                ? Container.Resolve(type, (typeof(INavigationService), CreateNavigationService(page)))
                : Container.Resolve(type));
        }

        protected virtual void Initialize()
        {
            _containerExtension = CreateContainerExtension();
            RegisterRequiredTypes(_containerExtension);
            _platformInitializer?.RegisterTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            _containerExtension.FinalizeExtension();
            if (_setFormsDependencyResolver)
            {
                DependencyResolver.ResolveUsing(type => _containerExtension.IsRegistered(type) ? _containerExtension.Resolve(type) : null);
            }
            var moduleCatalog = Container.Resolve<IModuleCatalog>();
            ConfigureModuleCatalog(moduleCatalog);
            InitializeModules(moduleCatalog);
            NavigationService = CreateNavigationService(null);
        }

        protected abstract IContainerExtension CreateContainerExtension();

        /// <summary>
        /// Prism 7.2 also registers IModuleManager and IModuleInitializer here, among other
        /// services, and this stub does not.
        /// </summary>
        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<IContainerExtension>(_containerExtension);
            containerRegistry.RegisterInstance<IContainerProvider>(_containerExtension);
            containerRegistry.RegisterSingleton<ILoggerFacade, EmptyLogger>();
            containerRegistry.RegisterSingleton<IApplicationStore, ApplicationStore>();
            containerRegistry.RegisterSingleton<IModuleCatalog, ModuleCatalog>();
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IPageDialogService, PageDialogService>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.Register<INavigationService, PageNavigationService>();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        /// <summary>Each WhenAvailable module, in catalog order: RegisterTypes, then OnInitialized.</summary>
        protected virtual void InitializeModules(IModuleCatalog moduleCatalog)
        {
            // Modules run directly in catalog order here, while Prism 7.2 goes through
            // IModuleManager, which orders them by their DependsOn.
            foreach (var moduleInfo in moduleCatalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable && m.State == ModuleState.NotStarted))
            {
                var module = (IModule)Container.Resolve(moduleInfo.ModuleType);
                module.RegisterTypes(_containerExtension);
                module.OnInitialized(Container);
                moduleInfo.State = ModuleState.Initialized;
            }
        }

        protected abstract void OnInitialized();

        /// <summary>A navigation service for the page (the main page when null).</summary>
        protected INavigationService CreateNavigationService(Page page)
        {
            var navigationService = Container.Resolve<INavigationService>();
            if (navigationService is IPageAware pageAware)
            {
                pageAware.Page = page;
            }
            return navigationService;
        }

        protected override void OnSleep()
        {
            PageUtilities.InvokeViewAndViewModelAction<IApplicationLifecycleAware>(PageUtilities.GetCurrentPage(MainPage), a => a.OnSleep());
        }

        protected override void OnResume()
        {
            PageUtilities.InvokeViewAndViewModelAction<IApplicationLifecycleAware>(PageUtilities.GetCurrentPage(MainPage), a => a.OnResume());
        }
    }
}
