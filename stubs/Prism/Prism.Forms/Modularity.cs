// Stand-in for Prism 7.2 (Prism.Modularity): modules and the module catalog, written from the parts' calls.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand
    }

    public enum ModuleState
    {
        NotStarted,
        Initialized
    }

    /// <summary>
    /// Prism 7.2's IModuleInfo also has DependsOn, which this stub lacks.
    /// </summary>
    public interface IModuleInfo
    {
        string ModuleName { get; set; }

        Type ModuleType { get; set; }

        InitializationMode InitializationMode { get; set; }

        ModuleState State { get; set; }
    }

    public class ModuleInfo : IModuleInfo
    {
        public string ModuleName { get; set; }

        public Type ModuleType { get; set; }

        public InitializationMode InitializationMode { get; set; }

        public ModuleState State { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<IModuleInfo> Modules { get; }

        IModuleCatalog AddModule(IModuleInfo moduleInfo);
    }

    /// <summary>The modules in the order they were added.</summary>
    public class ModuleCatalog : IModuleCatalog
    {
        readonly List<IModuleInfo> _modules = new List<IModuleInfo>();

        public IEnumerable<IModuleInfo> Modules => _modules;

        /// <summary>
        /// There is no duplicate check here, while Prism 7.2's catalog throws on duplicate module
        /// names when it is validated.
        /// </summary>
        public IModuleCatalog AddModule(IModuleInfo moduleInfo)
        {
            _modules.Add(moduleInfo);
            return this;
        }
    }

    public static class ModuleCatalogExtensions
    {
        public static IModuleCatalog AddModule<T>(this IModuleCatalog catalog, InitializationMode mode = InitializationMode.WhenAvailable) where T : IModule =>
            catalog.AddModule(new ModuleInfo { ModuleName = typeof(T).Name, ModuleType = typeof(T), InitializationMode = mode });
    }
}
