// Stand-in for Prism.DryIoc.Forms 7.2: PrismApplication over a small container (constructor injection;
// singletons, instances and transients; named registrations; concrete types resolved unregistered).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prism.Ioc;

namespace Prism.DryIoc
{
    /// <summary>The application base class named by App.xaml (<c>prism:PrismApplication</c>).</summary>
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication() : this(null, false)
        {
        }

        protected PrismApplication(IPlatformInitializer platformInitializer) : this(platformInitializer, false)
        {
        }

        protected PrismApplication(IPlatformInitializer platformInitializer, bool setFormsDependencyResolver)
            : base(platformInitializer, setFormsDependencyResolver)
        {
        }

        protected override IContainerExtension CreateContainerExtension() => new DryIocContainerExtension();
    }

    /// <summary>A later registration of the same type and name replaces the earlier one. Resolving picks the
    /// constructor with the most parameters that can all be resolved (optional ones may fall back to their default;
    /// an unregistered Forms element, such as a page, is not resolvable).</summary>
    public class DryIocContainerExtension : IContainerExtension
    {
        sealed class Registration
        {
            public Type ImplementationType;
            public bool Singleton;
            public object Instance;
            public bool HasInstance;
        }

        readonly Dictionary<(Type, string), Registration> _registrations = new Dictionary<(Type, string), Registration>();
        readonly object _lock = new object();

        public void FinalizeExtension()
        {
        }

        public IContainerRegistry RegisterInstance(Type type, object instance) =>
            Add(type, null, new Registration { ImplementationType = instance?.GetType() ?? type, Instance = instance, HasInstance = true });

        public IContainerRegistry RegisterSingleton(Type from, Type to) => Add(from, null, new Registration { ImplementationType = to, Singleton = true });

        public IContainerRegistry Register(Type from, Type to) => Add(from, null, new Registration { ImplementationType = to });

        public IContainerRegistry Register(Type from, Type to, string name) => Add(from, name, new Registration { ImplementationType = to });

        public bool IsRegistered(Type type) => IsRegistered(type, null);

        public bool IsRegistered(Type type, string name)
        {
            lock (_lock)
            {
                return _registrations.ContainsKey((type, name));
            }
        }

        public object Resolve(Type type) => Resolve(type, null, null);

        public object Resolve(Type type, string name) => Resolve(type, name, null);

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters) => Resolve(type, null, parameters);

        IContainerRegistry Add(Type type, string name, Registration registration)
        {
            lock (_lock)
            {
                _registrations[(type, name)] = registration;
            }
            return this;
        }

        object Resolve(Type type, string name, (Type Type, object Instance)[] parameters)
        {
            Registration registration;
            lock (_lock)
            {
                _registrations.TryGetValue((type, name), out registration);
            }
            if (registration == null)
            {
                if (name != null || !IsConstructible(type))
                {
                    throw new InvalidOperationException($"Unable to resolve {type}{(name == null ? string.Empty : $" named '{name}'")}: it is not registered.");
                }
                return Create(type, parameters);
            }
            if (registration.HasInstance)
            {
                return registration.Instance;
            }
            if (!registration.Singleton)
            {
                return Create(registration.ImplementationType, parameters);
            }
            lock (_lock)
            {
                if (!registration.HasInstance)
                {
                    registration.Instance = Create(registration.ImplementationType, parameters);
                    registration.HasInstance = true;
                }
                return registration.Instance;
            }
        }

        static bool IsConstructible(Type type) =>
            type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);

        bool CanResolve(ParameterInfo parameter, (Type Type, object Instance)[] parameters) =>
            parameter.HasDefaultValue
            || (parameters != null && parameters.Any(p => p.Type == parameter.ParameterType))
            || IsRegistered(parameter.ParameterType)
            || (IsConstructible(parameter.ParameterType) && !typeof(Xamarin.Forms.Element).IsAssignableFrom(parameter.ParameterType));

        object Create(Type type, (Type Type, object Instance)[] parameters)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p, parameters)))
                ?? throw new InvalidOperationException($"Unable to resolve {type}: it has no public constructor whose parameters can all be resolved.");
            var arguments = constructor.GetParameters().Select(p =>
            {
                if (parameters != null && parameters.Any(o => o.Type == p.ParameterType))
                {
                    return parameters.First(o => o.Type == p.ParameterType).Instance;
                }
                if (p.HasDefaultValue && !IsRegistered(p.ParameterType))
                {
                    return p.DefaultValue;
                }
                return Resolve(p.ParameterType, null, null);
            }).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
